/*
 * Plays the recovery animation after a hit fly. Once its length has elapsed, the state sends the
 * enemy to its death state if it is no longer active, or back to hold otherwise. Hurt transitions
 * are refused throughout.
 */
using UnityEngine;

public enum EnemyHitFlyOverStatus
{
    None,
    Prepare,
    Over
}

public class EnemyHitFlyOver : EnemyState
{
    public float _currentDelay;
    public float _delay;

    private EnemyHitFlyOverStatus _status;

    public override string stateType
    {
        get { return State.EnemyHitFlyOver; }
    }

    public EnemyHitFlyOverStatus status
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
            if (_status == EnemyHitFlyOverStatus.Prepare)
            {
                // The animation's returned length is the only wait in this state.
                _delay = enemy.enemyNode.sa.setAnimation(enemy.hitflyOverAnime, false, 0, 0);
            }
            else if (_status == EnemyHitFlyOverStatus.Over)
            {
                if (!enemy.active)
                {
                    machine.TryEnter(enemy.deathStateType);
                }
                else
                {
                    machine.TryEnter(State.EnemyHold);
                }
            }

        }
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);
        status = EnemyHitFlyOverStatus.Prepare;
    }

    public override bool IsValidNextState(State nextState)
    {
        return nextState != null && nextState.stateType != State.EnemyHurt;
    }

    public override void Update(float dt)
    {
        if (status == EnemyHitFlyOverStatus.Prepare)
        {
            _currentDelay += dt;

            if (_currentDelay >= _delay)
            {
                status = EnemyHitFlyOverStatus.Over;
            }
        }
    }

    public override void WillExit(State nextState, bool disposed)
    {
        // Resetting to None makes the Prepare assignment on the next entry run the animation
        // again.
        status = EnemyHitFlyOverStatus.None;
        base.WillExit(nextState, disposed);
    }
}
