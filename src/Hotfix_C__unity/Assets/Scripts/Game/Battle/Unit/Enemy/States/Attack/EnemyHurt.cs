/*
 * Plays the hurt animation, then returns the enemy to hold, or straight into attack for
 * RangeObstacle enemies; an enemy that is inactive on entry or at the end goes to its death state
 * instead. While hurt, updateAttack keeps the attack delay counting and can cut the animation
 * short by entering the attack state once the cooldown is met and the hero is in range.
 */
using UnityEngine;

public enum EnemyHurtStatus
{
    None,
    Anime,
    Over
}

public class EnemyHurt : EnemyState
{
    public float _currentDelay;
    public float _delay;

    private EnemyHurtStatus _status;

    public override string stateType
    {
        get { return State.EnemyHurt; }
    }

    public EnemyHurtStatus status
    {
        get { return _status; }
        set
        {
            if (_status == value)
            {
                return;
            }

            _currentDelay = 0;
            _status = value;
            if (_status == EnemyHurtStatus.Anime)
            {
                _delay = enemy.enemyNode.sa.setAnimation(enemy.hurtAnime, false, 0, 0);
            }
            else if (_status == EnemyHurtStatus.Over)
            {
                if (!enemy.active)
                {
                    machine.TryEnter(enemy.deathStateType);
                }
                else
                {
                    if(enemy.enemyData.attackMode == AttackMode.RangeObstacle)
                    {
                        enemy.enterAttackState();
                    }
                    else
                    {
                        machine.TryEnter(State.EnemyHold);
                    }
                }
            }
        }
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);
        if(!enemy.active)
        {
            machine.TryEnter(enemy.deathStateType);
        }
        else
        {
            status = EnemyHurtStatus.Anime;
        }
    }

    public override bool IsValidNextState(State nextState)
    {
        // A second hit cannot restart the hurt state while it is running.
        return nextState != null && nextState.stateType != State.EnemyHurt;
    }

    public override void Update(float dt)
    {
        if (status == EnemyHurtStatus.Anime)
        {
            _currentDelay += dt;
            updateAttack(dt);
            if (_currentDelay >= _delay)
            {
                status = EnemyHurtStatus.Over;
            }
        }
    }

    /// <summary>
    /// The attack delay always advances, even with no target; the checks after it only decide
    /// whether to attack early.
    /// </summary>
    private void updateAttack(float dt)
    {
        enemy.updateAttackDelay(dt);
        if (target == null)
        {
            return;
        }
        if(!enemy.active || !target.active)
        {
            return;
        }
        if(enemy.currentAttackDelay < enemy.enemyData.cooldown)
        {
            return;
        }
        if (!enemy.inAttackRange(hero))
        {
            return;
        }
        // Example: with cooldown 2, once the delay reaches 2.0 and the hero is in range, the
        // attack interrupts the hurt animation.
        enemy.enterAttackState();
    }

    public override void WillExit(State nextState, bool disposed)
    {
        // Resetting to None makes the Anime assignment on the next entry replay the animation.
        status = EnemyHurtStatus.None;
        base.WillExit(nextState, disposed);
    }
}
