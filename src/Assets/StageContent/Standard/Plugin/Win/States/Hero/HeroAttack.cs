/*
 * Plays one hero attack swing. On entry it picks a target, selects the weapon effect and sound for
 * the current animation index, starts the atk animation and plays attack sounds. While status is
 * Anime, each Update advances the timer and runs the base class's attack checks; after the
 * weapon's aniDelay it hands over to HeroAttackOver, which waits out the rest of the animation
 * through hero.currentAttackDelay. The range, aoe and rate overrides use the effect when one
 * matches the index and fall back to the base values otherwise. Spine animation events start and
 * stop the lunge and apply the effect's extra hit.
 */
using System.Linq;
using FairyGUI;
using Spine;
using UnityEngine;

public enum HeroAttackStatus
{
    None,
    Anime,
    Over
}

// 攻击
public class HeroAttack : HeroAttackState
{
    private HeroAttackStatus _status;

    public override string stateType { get { return State.HeroAttack; } }
    public WeaponEffectConfig effect { get; protected set; }
    public WeaponSoundConfig sound { get; protected set; }
    public HeroAttackStatus status
    {
        get
        {
            return _status;
        }
        set
        {
            if (_status == value)
            {
                return;
            }

            // Zeroed on each change so the swing timer restarts from the Anime entry.
            _currentDelay = 0;
            _status = value;
            if (_status == HeroAttackStatus.Anime)
            {
                // The lunge starts with the swing; animation events can stop and restart it later.
                moveStatus = HeroAttackMoveStatus.Start;
                Debug.Log("this.hero.atkAniIndex status : " + this.hero.atkAniIndex);
                hero.currentAttackDelay = hero.heroNode.sa.setAnimation(string.Format("atk{0}", hero.atkAniIndex), false);

                _delay = weaponData.config.aniDelay;
                // The hero keeps the animation length minus aniDelay, so HeroAttackOver waits
                // exactly the remainder: a 0.9 s animation with aniDelay 0.3 leaves 0.6 s.
                hero.currentAttackDelay -= _delay;
            }
            else if (_status == HeroAttackStatus.Over)
            {
                moveStatus = HeroAttackMoveStatus.Stop;
                // IsValidNextState accepts HeroAttackOver, so this request is not refused by this
                // state.
                machine.TryEnter(State.HeroAttackOver);
            }
        }
    }

    public override float attackRange
    {
        get
        {
            if (effect == null)
            {
                return base.attackRange;
            }
            return effect.range;
        }
    }

    public override bool aoe
    {
        get
        {
            if (effect == null)
            {
                return base.aoe;
            }
            return effect.type == "aoe";
        }
    }

    public override float attackRate
    {
        get
        {
            // Hero attack rate times the effect's rate, or times the base 1 when there is no
            // effect: 1.5 and 2 give 3.
            return hero.heroData.attackRate * (effect != null ? effect.attackRate : base.attackRate);
        }
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        // Resolved before status turns to Anime, so the lunge in the base Update has its target
        // from the first frame.
        findEnemy();
        // The index is reloaded first because the effect, sound and animation name are all chosen
        // by it.
        hero.reloadAtkAniName();
        effect = weaponData.effectByAniIndex(hero.atkAniIndex);
        sound = DictionaryConvert.objectValue<int, WeaponSoundConfig>(weaponData.config.sounds, hero.atkAniIndex);
        Debug.Log("this.hero.atkAniIndex : " + this.hero.atkAniIndex);

        status = HeroAttackStatus.Anime;

        // The common attack sound always plays; the weapon sound, or a fallback chosen by weapon
        // class, plays on top of it.
        GameSoundManager.playSFX(CommonDefine.HeroAttackSFX);
        if (sound != null)
        {
            Debug.Log("play sound : " + sound.sound);
            GameSoundManager.playSFX(sound.sound);
        }
        else
        {
            if (hero.weaponClass == "hero3" || hero.weaponClass == "hero8")
            {
                GameSoundManager.playSFX(CommonDefine.HeroAttackOverlayBySwordSFX);
            }
            else if (hero.weaponClass == "hero4" || hero.weaponClass == "hero9")
            {
                GameSoundManager.playSFX(CommonDefine.HeroAttackOverlayByKnifeSFX);
                GameSoundManager.playSFX(CommonDefine.HeroAttackOverlayThicknessSFX);
            }
            else if (hero.weaponClass == "hero5")
            {
                GameSoundManager.playSFX(CommonDefine.JingubangSFX);
            }
            else if (hero.weaponClass == "hero7")
            {
                GameSoundManager.playSFX(CommonDefine.FangtianhuajiSFX);
            }
            else if (hero.weaponClass == "hero6")
            {
                GameSoundManager.playSFX(CommonDefine.ZhenShanChuiSFX);
            }
        }
    }

    public override bool IsValidNextStateWhenNext(State nextState)
    {
        // Same rules as IsValidNextState, but HeroHold is also refused when chaining to a next
        // state.
        return IsValidNextState(nextState) && nextState.stateType != State.HeroHold;
    }

    public override bool IsValidNextState(State nextState)
    {
        // Refuses null, and refuses another attack, hurt, back or charge during the swing; every
        // other state, including HeroAttackOver and HeroHold, is allowed.
        return nextState != null && !(nextState.stateType == State.HeroAttack || nextState.stateType == State.HeroHurt || nextState.stateType == State.HeroBack || nextState.stateType == State.HeroCharge);
    }

    public override void Update(float dt)
    {
        base.Update(dt);
        if (status == HeroAttackStatus.Anime)
        {
            // The timer advances before updateAttack and Over is checked after it, so the final
            // frame still runs an attack check.
            _currentDelay += dt;
            updateAttack(dt);
            if (_currentDelay >= _delay)
            {
                status = HeroAttackStatus.Over;
            }
        }
    }

    public override void WillExit(State nextState, bool disposed)
    {
        // Sounds flagged stopWhenExit keep playing into HeroAttackOver, which stops them on its
        // own exit. They are cut for any other next state, and a null next state leaves them
        // playing.
        if (sound != null && sound.stopWhenExit && nextState != null && nextState.stateType != State.HeroAttackOver)
        {
            GameSoundManager.stopSFX(sound.sound);
        }
        status = HeroAttackStatus.None;
        effect = null;
        sound = null;
        base.WillExit(nextState, disposed);
    }

    public override float getMoveTime(float dt)
    {
        _currentMoveDelay += dt;
        // Caps each frame's lunge time at what remains of aniDelay: with _delay 0.3, 0.23 already
        // used and dt 0.05, it returns 0.02.
        return Mathf.Min(_delay - _currentMoveDelay, dt);
    }

    public override float getTotalMoveTime()
    {
        // The full aniDelay, used by the base damage step to size the repulse.
        return _delay;
    }

    public override void AnimationEvent(TrackEntry trackEntry, Spine.Event e)
    {
        base.AnimationEvent(trackEntry, e);
        if (e.Data.Name == "atk.move.start")
        {
            moveStatus = HeroAttackMoveStatus.Start;
        }
        else if (e.Data.Name == "atk.move.stop")
        {
            moveStatus = HeroAttackMoveStatus.Stop;
        }
        else if (e.Data.Name == "atk.effect.trigger")
        {
            if (effect != null)
            {
                // Same sign convention as the base class's front-target searches: -1 when facing
                // right.
                float dir = hero.isFaceRight ? -1 : 1;
                Foe target = hero.findFrontTarget(dir);
                // The effect hit reaches melee range plus the effect's range and lands once per
                // trigger event, separately from the base hit.
                if (target != null && hero.inAttackRange(target, range + attackRange))
                {
                    changeHealthWithTarget(target, effect.effectRate);
                    // Vampire effects call triggerVampireRate with the configured probability on
                    // each effect hit that lands.
                    if (effect.type == "vampire" && FloatConvert.toCCRandom01(1f) < effect.probability)
                    {
                        hero.triggerVampireRate(effect.value, 2);
                    }
                }
            }
        }
    }
}
