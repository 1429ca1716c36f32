/*
 * Runs an enemy's attack as a small status machine inside the enemy state machine. DidEnter checks
 * the target, subscribes to Spine animation events and sets status to Anime, whose setter plays
 * the attack animation and stores its length in _delay. Update counts elapsed time against that
 * length; melee enemies replay the animation until meleeConfig.count swings are done, then the
 * status walks through Hold and Over, which hands control to the hold state. Damage lands when the
 * animation fires "event.atk.trigger", not on a timer, so the event subscription made in DidEnter
 * has to be removed again in WillExit.
 */
using UnityEngine;

public enum EnemyAttackStatus
{
    None,
    Prepare,
    Anime,
    Hold,
    Over
}

public class EnemyAttack : EnemyState
{
    /// <summary>
    /// _currentDelay is the time spent in the current status and is reset to zero on every status
    /// change; _delay is the duration it is compared against.
    /// </summary>
    protected float _currentDelay;
    protected float _delay;

    /// <summary>
    /// Counts the attack animations started since entering; runAtkAction increments it before
    /// playing, so during the first swing it is 1.
    /// </summary>
    protected int _currentCount;

    private EnemyAttackStatus _status;

    public override string stateType
    {
        get { return State.EnemyAttack; }
    }

    public EnemyShootConfig shootConfig { get; protected set; }

    public EnemyAttackStatus status
    {
        get { return _status; }
        // The setter runs the entry action of the new status, and assigning the current value does
        // nothing, which is why Update sets None before Anime to restart a swing.
        set
        {
            if (_status == value)
            {
                return;
            }

            _currentDelay = 0;
            _status = value;
            if (_status == EnemyAttackStatus.Anime)
            {
                enemy.reloadAtkAniName();
                runAtkAction();
            }
            else if (_status == EnemyAttackStatus.Hold)
            {
                runHoldAction();
            }
            else if (_status == EnemyAttackStatus.Over)
            {
                runOverAction();
            }
        }
    }

    protected virtual void runAtkAction()
    {
        _currentCount++;
        // The value returned by setAnimation becomes the swing's duration, which Update waits out
        // before moving on.
        _delay = enemy.enemyNode.sa.setAnimation(enemy.attackAnime, false, 0, 0);
    }

    protected virtual void runHoldAction()
    {
        // In this class Hold passes straight on to Over; a subclass can override this to stay in
        // Hold.
        status = EnemyAttackStatus.Over;
    }

    protected virtual void runOverAction()
    {
        machine.TryEnter(State.EnemyHold);
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        // The attack only goes ahead against the hero; a missing or different target falls back to
        // hold.
        if (target == null || target != hero)
        {
            machine.TryEnter(State.EnemyHold);
            return;
        }

        shootConfig = enemy.enemyData.config.shootConfig;

        _currentCount = 0;
        enemy.resetAttackDelay();
        enemy.reloadAtkAniName();
        enemy.enemyNode.sa.AnimationState.Event += AnimationEvent;
        status = EnemyAttackStatus.Anime;
        GameSoundManager.playSFX(CommonDefine.MonsterAttackSFX, 1);
    }

    public override bool IsValidNextState(State nextState)
    {
        if (enemy.enemyData.config.uninterrupted)
        {
            // Uninterrupted enemies also refuse hurt and move transitions, and no enemy may
            // re-enter its own attack state type.
            return nextState != null && (nextState.stateType != enemy.attackStateType && nextState.stateType != State.EnemyHurt&&nextState.stateType!=State.EnemyMove);
        }
        return nextState != null && nextState.stateType != enemy.attackStateType;
    }

    public override void Update(float dt)
    {
        if (status == EnemyAttackStatus.Anime)
        {
            _currentDelay += dt;

            if (_currentDelay >= _delay)
            {
                // Example with meleeConfig.count 3: after swings 1 and 2 _currentCount is below 3,
                // so the status is cycled through None back to Anime to replay the animation;
                // after swing 3 the status goes to Hold.
                if (enemy.enemyData.attackMode == AttackMode.Melee &&
                    enemy.enemyData.config.meleeConfig.count > _currentCount)
                {
                    status = EnemyAttackStatus.None;
                    status = EnemyAttackStatus.Anime;
                    return;
                }
                status = EnemyAttackStatus.Hold;
            }
        }
    }

    public override void WillExit(State nextState, bool disposed)
    {
        enemy.enemyNode.sa.AnimationState.Event -= AnimationEvent;
        // Resetting to None makes the Anime assignment on the next entry count as a change, so the
        // setter runs its action again.
        status = EnemyAttackStatus.None;
        base.WillExit(nextState, disposed);
    }

    protected virtual void AnimationEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "event.atk.trigger")
        {
            // The cooldown index advances on every trigger event, before any damage is applied.
            enemy.enemyData.addCooldownIndex();
            triggerAttack();
        }
    }

    protected void triggerAttack()
    {
        if (enemy.enemyData.attackMode == AttackMode.Melee)
        {
            // Melee damage applies only if the hero is in range at the moment the event fires, as
            // a health change of minus the attack value.
            if (enemy.inAttackRange(hero))
            {
                hero.changeHealth(enemy, -enemy.enemyData.attack, 0, 0, true, true);
            }

            // While swings remain, the enemy node is repositioned relative to the target before
            // the next swing starts.
            if (enemy.enemyData.config.meleeConfig.count > _currentCount)
            {
                enemy.node.x = enemy.enemyNode.x + enemy.direction * enemy.enemyData.config.meleeConfig.moveDistance;
                enemy.node.x = enemy.getTargetX(target);
            }
        }
        else if(enemy.enemyData.attackMode == AttackMode.Shooter)
        {
            Vector2 enemyShootPos = enemy.enemyNode.GetShootPos(enemy.mainNode.bulletLayer);
            var config = enemy.enemyData.config.shootConfig;

            // The shooter branch takes the direction from the shooting point to the target's
            // center and negates y before Atan2, then converts the result with
            // FloatConvert.toAngle.
            Vector2 dir = target.center - enemyShootPos;
            // 根据目标角度确定子弹角度
            float angle = Mathf.Atan2(-dir.y, dir.x);
            float angle2f = FloatConvert.toAngle(angle);
        }
        else if(enemy.enemyData.attackMode == AttackMode.Charge)
        {
            // A charge deals damage on the event when the hero is in range and does not
            // reposition.
            if(enemy.inAttackRange(hero))
            {
                hero.changeHealth(enemy, -enemy.enemyData.attack, 0, 0, true, true);
            }
        }
    }
}
