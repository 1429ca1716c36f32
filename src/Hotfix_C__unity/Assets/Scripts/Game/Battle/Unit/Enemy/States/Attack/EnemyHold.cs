/*
 * Idle state that decides what an enemy does next. On entry it picks a target by attack mode: with
 * no target it only plays the hold animation, a target within attackRange starts the Attack
 * status, and any other target sends the machine to move. In Attack, Update advances the enemy's
 * shared attack delay while the hero is the live target and the enemy can attack; once that delay
 * reaches the cooldown, the Over status enters the attack state. Death and position events of the
 * target are subscribed in afterSetTarget and removed in beforeClearTarget, so a dead or moving
 * target triggers a new search.
 */
using System.Collections.Generic;
using UnityEngine;

public enum EnemyHoldStatus
{
    None,
    Anime,
    Attack,
    Over
}

public class EnemyHold : EnemyState
{
    public float _currentDelay;
    public float _delay;

    private EnemyHoldStatus _status;

    public override string stateType
    {
        get { return State.EnemyHold; }
    }

    public EnemyHoldStatus status
    {
        get { return _status; }
        set
        {
            if (_status == value)
            {
                return;
            }

            _status = value;
            _currentDelay = 0;

            if (_status == EnemyHoldStatus.Anime)
            {
                enemy.playHoldAnime();
            }
            else if (_status == EnemyHoldStatus.Attack)
            {
                enemy.playHoldAnime();
                _delay = enemy.enemyData.cooldown;
            }
            else if (_status == EnemyHoldStatus.Over)
            {
                runOverAction();
            }
        }
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        // A null previous state means hold is the machine's first state, and only then is the
        // start point reset.
        if (previousState == null)
        {
            resetStartPoint();
        }
        resetDirection();
        findTarget();
    }

    public override bool IsValidNextState(State nextState)
    {
        return true;
    }

    public override void Update(float dt)
    {
        if (status == EnemyHoldStatus.Attack)
        {
            // The cooldown does not advance while the target is not the hero, the target is
            // inactive or the enemy cannot attack.
            if (target != hero)
            {
                return;
            }

            if(!target.active)
            {
                return;
            }

            if(!enemy.canAttack)
            {
                return;
            }

            _currentDelay += dt;
            enemy.updateAttackDelay(dt);
            // The test reads enemy.currentAttackDelay, which hurt and hidden states also advance,
            // so cooldown built up there carries over; for example, 0.5 built up while hurt, with
            // cooldown 2, leaves 1.5 here.
            if (enemy.currentAttackDelay >= _delay)
            {
                status = EnemyHoldStatus.Over;
            }
        }
    }

    public override void WillExit(State nextState, bool disposed)
    {
        status = EnemyHoldStatus.None;
        base.WillExit(nextState, disposed);
    }

    public virtual void runOverAction()
    {
        enemy.enterAttackState();
    }

    private void findTarget(bool researchTarget = false)
    {
        // Melee modes take the target in front, shooter, range-obstacle and charge modes always
        // take the hero, and any other mode gets no target.
        if (enemy.enemyData.attackMode == AttackMode.Melee || enemy.enemyData.attackMode == AttackMode.MeleeObstacle)
        {
            target = enemy.getFrontTarget();
        }
        else if (enemy.enemyData.attackMode == AttackMode.Shooter || enemy.enemyData.attackMode == AttackMode.RangeObstacle ||
            enemy.enemyData.attackMode == AttackMode.Charge)
        {
            target = unitMgr.hero;
        }
        else
        {
            target = null;
        }

        if (target == null)
        {
            status = EnemyHoldStatus.Anime;
            return;
        }

        if (enemy.nearbyTarget(target, enemy.enemyData.attackRange))
        {
            status = EnemyHoldStatus.Attack;
        }
        else
        {
            machine.TryEnter(State.EnemyMove);
        }
    }

    protected override void beforeClearTarget()
    {
        base.beforeClearTarget();
        target.unitData.unitDeadEvent -= onUnitChanged;
        target.node.onPositionChanged.Remove(onUnitPosChanged);
    }

    protected override void afterSetTarget()
    {
        base.afterSetTarget();
        // Removing the handler before adding it keeps at most one death subscription even if
        // afterSetTarget runs twice for the same target.
        target.unitData.unitDeadEvent -= onUnitChanged;
        target.unitData.unitDeadEvent += onUnitChanged;
        target.node.onPositionChanged.Add(onUnitPosChanged);
    }

    private void onUnitChanged()
    {
        target = null;
        // Clearing the target first detaches its handlers through beforeClearTarget before the new
        // search subscribes again.
        findTarget();
    }

    private void onUnitPosChanged()
    {
        // A target no longer in front triggers a new search; one still in front but out of range
        // sends the enemy to move.
        if (!enemy.isFrontTarget(target))
        {
            onUnitChanged();
            return;
        }
        if (!enemy.nearbyTarget(target, enemy.enemyData.attackRange))
        {
            machine.TryEnter(State.EnemyMove);
        }
    }
}
