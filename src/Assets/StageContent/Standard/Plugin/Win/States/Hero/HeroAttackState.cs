/*
 * Base class for hero attack states, holding the shared forward lunge and the melee, AOE and shot
 * damage steps. Entry subscribes to the hero skeleton's animation events and WillExit
 * unsubscribes, and HeroAttack calls both base methods. An 'event.atk.trigger' event resolves a
 * target, fires a bullet for weapons with a shoot config, and applies AOE damage at once. A
 * single-target melee hit is retried on each updateAttack until a target comes within range.
 * hasTriggerAttackEvent lets the hero's attack callbacks fire only once per entry, however many
 * targets are hit.
 */
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using Spine;
using Spine.Unity;
using UnityEngine;

public enum HeroAttackMoveStatus
{
    None,
    Start,
    Stop
}

public enum HeroAttackingStatus
{
    None,
    Start,
    Stop
}

// 攻击
public class HeroAttackState : HeroState
{
    public float _currentDelay;
    public float _delay;
    public float _currentMoveDelay;
    private HeroAttackingStatus _attackingStatus;
    private HeroAttackMoveStatus _moveStatus;

    public WeaponUIData weaponData { get; protected set; }
    public virtual float attackRate
    {
        get
        {
            return 1;
        }
    }
    public virtual float moveRate
    {
        get
        {
            return 1;
        }
    }
    /// <summary>
    /// Gap kept between hero and enemy during the lunge; 0 for weapons without a melee config.
    /// </summary>
    public virtual float moveGap
    {
        get
        {
            if (weaponData.config.melee == null)
            {
                return 0;
            }
            return weaponData.config.melee.moveGap;
        }
    }
    /// <summary>
    /// Melee reach, 0 without a melee config; AOE and effect hits add attackRange to it.
    /// </summary>
    public virtual float range
    {
        get
        {
            if (weaponData.config.melee == null)
            {
                return 0;
            }
            return weaponData.config.melee.range;
        }
    }
    public virtual float attackRange
    {
        get
        {
            return 0;
        }
    }
    public virtual bool aoe
    {
        get
        {
            return false;
        }
    }
    public Foe enemy { get; protected set; }

    /// <summary>
    /// Reset to false on entry and set true after the first hero.triggerAttack call; it gates both
    /// attack callbacks.
    /// </summary>
    public bool hasTriggerAttackEvent { get; private set; }
    public HeroAttackingStatus attackingStatus
    {
        get
        {
            return _attackingStatus;
        }
        set
        {
            if (_attackingStatus == value)
            {
                return;
            }

            _attackingStatus = value;
        }
    }
    public HeroAttackMoveStatus moveStatus
    {
        get
        {
            return _moveStatus;
        }
        set
        {
            if (_moveStatus == value)
            {
                return;
            }

            _moveStatus = value;

            // Each new Start restarts the lunge timer that getMoveTime and getTotalMoveTime read.
            if (_moveStatus == HeroAttackMoveStatus.Start)
            {
                _currentMoveDelay = 0;
            }
        }
    }


    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        hero.checkAniChanged();
        weaponData = hero.heroData.weaponData;
        // Paired with the removal in WillExit; without that removal the handler would keep firing
        // after the state exits.
        hero.heroNode.sa.AnimationState.Event += AnimationEvent;

        hasTriggerAttackEvent = false;
    }

    public virtual void findEnemy()
    {
        enemy = null;
        if (weaponData.config.melee != null)
        {
            float dir = hero.isFaceRight ? -1 : 1;
            Foe target = hero.findFrontTarget(dir);
            // Only melee weapons take a target, and only within the hero config's attackRange,
            // measured centre to centre on x.
            if (target != null && Mathf.Abs(target.node.x - hero.node.x) <= hero.heroData.config.attackRange)
            {
                enemy = target;
            }
        }
    }

    public override bool IsValidNextState(State nextState)
    {
        return true;
    }

    public override void Update(float dt)
    {
        base.Update(dt);
        if (_moveStatus == HeroAttackMoveStatus.Start)
        {
            // The lunge runs only between move Start and Stop, scaled by moveRate, which is 1
            // here.
            updateMove(dt * moveRate);
        }
    }

    public virtual float getMoveTime(float dt)
    {
        _currentMoveDelay += dt;
        // The base lunge time has no upper bound; HeroAttack caps it at aniDelay.
        return dt;
    }

    public virtual float getTotalMoveTime()
    {
        return _currentMoveDelay;
    }

    public virtual void updateMove(float dt)
    {
        if (weaponData.config.melee != null)
        {
            // Closes in at moveSpeed until nearbyTarget reports the enemy within moveGap, and
            // never past the point where the bodies are moveGap apart. With hero width 40, an
            // enemy of width 60 at x 500 and moveGap 10, approaching from the left caps x at 500 -
            // 30 - 20 - 10 = 440.
            if (enemy != null && !hero.nearbyTarget(enemy, moveGap))
            {
                float x = hero.node.x + hero.node.scale.x * weaponData.config.melee.moveSpeed * dt;
                // No approach step is taken when the enemy is behind the hero.
                if (hero.isFaceRight && enemy.node.x > hero.node.x)
                {
                    x = Mathf.Min(x, enemy.node.x - enemy.node.width / 2 - hero.node.width / 2 - moveGap);
                    hero.movePositionX(x);
                }
                else if (!hero.isFaceRight && enemy.node.x < hero.node.x)
                {
                    x = Mathf.Max(x, enemy.node.x + enemy.node.width / 2 + hero.node.width / 2 + moveGap);
                    hero.movePositionX(x);
                }
            }
            float time = getMoveTime(dt);
            // With no enemy, the time is scaled by 6 times stepbackRate, so a swing at nothing
            // pushes further; with an enemy it is unchanged.
            time *= enemy != null ? 1 : 1 * 6 * hero.heroData.stepbackRate;
            // This push by attackStrength applies on every lunge frame, on top of the approach
            // step, whether or not there is an enemy.
            hero.movePositionX(hero.node.x + hero.node.scale.x * weaponData.config.melee.attackStrength * time);
        }
    }

    public virtual void updateAttack(float dt)
    {
        checkTriggerAttack(dt);
    }

    public override void WillExit(State nextState, bool disposed)
    {

        hero.heroNode.sa.AnimationState.Event -= AnimationEvent;
        moveStatus = HeroAttackMoveStatus.None;
        attackingStatus = HeroAttackingStatus.None;
        enemy = null;
        base.WillExit(nextState, disposed);
    }

    public virtual void AnimationEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "event.atk.trigger")
        {
            // Start arms the single-target melee check until a hit lands.
            attackingStatus = HeroAttackingStatus.Start;
            triggerAttackEvent();
            triggerAoeDamage();
        }
    }

    protected virtual void triggerAttackEvent()
    {
        // The target is looked up again at the trigger frame, since the lunge or foe movement may
        // have changed what is in front.
        findEnemy();
        checkTriggerAttack();

        // 攻击子弹特效
        if (weaponData.config.shoot != null)
        {
            // A weapon with both melee and shoot fires no bullet once weaponData.over is set; a
            // shoot-only weapon still fires and passes the flag to the bullet.
            if (weaponData.config.melee != null && weaponData.over)
            {
                return;
            }
            Vector2 vec = hero.heroNode.GetShootPos(hero.mainNode.bulletLayer);
            WeaponShootConfig config = weaponData.config.shoot;
            // The bullet faces 0 degrees for a positive x scale and 180 otherwise.
            int rotation = hero.node.scaleX > 0 ? 0 : 180;
            HeroBulletData data = new HeroBulletData(config, hero, vec, rotation, weaponData.over);
            unitMgr.createHeroBullet(data);

            // A shot fires the attack callbacks with no unit and rate 1, unless a melee hit just
            // above already fired them.
            checkTriggerAttackEvent(null, 1);
        }
    }

    void checkTriggerAttack(float dt = 0)
    {
        // Does nothing until the trigger event arms it, and a hit disarms it; dt is not used.
        if (attackingStatus != HeroAttackingStatus.Start)
        {
            return;
        }

        if (weaponData.config.melee != null)
        {
            float dir = hero.isFaceRight ? -1 : 1;
            // AOE weapons are handled by triggerAoeDamage instead.
            if (!aoe)
            {
                Foe target = hero.findFrontTarget(dir);
                if (target != null && hero.inAttackRange(target, range))
                {
                    hero.triggerAttackEffect();
                    triggerDamageWithTarget(target);
                    attackingStatus = HeroAttackingStatus.Stop;
                }
            }
        }
    }

    void triggerAoeDamage()
    {
        if (!aoe)
        {
            return;
        }
        float dir = hero.isFaceRight ? -1 : 1;
        // AOE hits every foe in front within range plus attackRange, once at the trigger event;
        // the attack effect plays only if something was hit.
        List<Foe> targets = hero.findFrontTargets(dir, range + attackRange);
        foreach (Foe target in targets)
        {
            triggerDamageWithTarget(target);
        }
        if (targets.Count > 0)
        {
            hero.triggerAttackEffect();
        }
    }
    void triggerDamageWithTarget(Foe target)
    {
        // Prepare runs before the damage and triggerAttack after it; both are skipped once the
        // first target has fired them, so with AOE only the first target gets them.
        checkPrepareTriggerAttackEvent(target, attackRate);
        changeHealthWithTarget(target, attackRate);
        // Repulse is attackStrength times the lunge time so far, signed by facing: strength 100,
        // 0.2 s of lunge and scale.x -1 give -20.
        float dmg = hero.node.scale.x * weaponData.config.melee.attackStrength * getTotalMoveTime();
        target.triggerRepulseSkill(dmg);
        hero.triggerOnAttack(target);
        foreach (BuffData buff in hero.heroData.buffDatas)
        {
            // Only dot buffs that are not over pass their dot to the target.
            if (buff.config.type != "dot" || buff.over)
            {
                continue;
            }
            target.triggerDotEffect(buff.config.dot, hero);
        }
        checkTriggerAttackEvent(target, attackRate);
    }

    void checkPrepareTriggerAttackEvent(Unit unit, float attackRate)
    {
        if (hasTriggerAttackEvent)
        {
            return;
        }
        hero.prepareTriggerAttack(unit, attackRate);
    }

    void checkTriggerAttackEvent(Unit unit, float attackRate)
    {
        if (hasTriggerAttackEvent)
        {
            return;
        }
        hero.triggerAttack(unit, attackRate);
        hasTriggerAttackEvent = true;
    }

    protected virtual void changeHealthWithTarget(Foe target, float attackRate)
    {
        int vampireRate = 0;
        int damageFrom = 0;
        // Back takes priority over charge when both flags are set; each passes vampireRate 1 with
        // its own damageFrom code, while plain attacks pass 0 for both.
        if (hero.heroData.hasBack)
        {
            vampireRate = 1;
            damageFrom = 21;
        }
        else if (hero.heroData.hasChargeAttack)
        {
            vampireRate = 1;
            damageFrom = 16;
        }
        // Damage is applied as negative realAttack times the given rate.
        target.changeHealth(hero, -hero.heroData.realAttack * attackRate, vampireRate, damageFrom);
    }
}
