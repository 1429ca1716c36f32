/*
 * Knocks an enemy back. Prepare plays the hit-back animation; Anime waits for whatever part of
 * negativeConfig.effectTime the animation did not use; Over sends the enemy to its death state if
 * it is inactive, or to hold otherwise. Separately, the Spine events "hitback.move.start" and
 * "hitback.move.stop" toggle moveStatus, and while it is Start every Update slides the node
 * against its facing at negativeConfig.speed. Both status machines advance in the same Update
 * call.
 */
using Spine;
using UnityEngine;

public enum EnemyHitBackStatus
{
    None,
    Prepare,
    Anime,
    Over
}

public enum EnemyHitBackMoveStatus
{
    None,
    Start,
    Stop
}

public class EnemyHitBack : EnemyState
{
    public float _currentDelay;
    /// <summary>
    /// _delay holds the animation length during Prepare and the remaining effect time during Anime.
    /// </summary>
    public float _delay;

    private EnemyHitBackStatus _status;

    public float _currentMoveDelay;
    private EnemyHitBackMoveStatus _moveStatus;


    public override string stateType
    {
        get { return State.EnemyHitBack; }
    }

    public EnemyHitBackStatus status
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
            if (_status == EnemyHitBackStatus.Prepare)
            {
                _delay = enemy.enemyNode.sa.setAnimation(enemy.hitbackAnime, false, 0, 0);
            }
            else if (_status == EnemyHitBackStatus.Anime)
            {
                // With effectTime 1.0 and a 0.6 animation, Anime lasts 0.4; if the animation is
                // longer than the effect, Max yields 0 and Anime ends on the next Update.
                _delay = Mathf.Max(0, enemy.negativeConfig.effectTime - _delay);
            }
            else if (_status == EnemyHitBackStatus.Over)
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

    public EnemyHitBackMoveStatus moveStatus
    {
        get { return _moveStatus; }
        set
        {
            if (_moveStatus == value)
            {
                return;
            }

            // _currentMoveDelay is reset on every change, so it measures time since the last move
            // event.
            _currentMoveDelay = 0;
            _moveStatus = value;
        }
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);
        enemy.enemyNode.sa.AnimationState.Event += AnimationEvent;
        status = EnemyHitBackStatus.Prepare;
    }

    public override bool IsValidNextState(State nextState)
    {
        // A hurt cannot interrupt a knock-back.
        return nextState != null && nextState.stateType != State.EnemyHurt;
    }

    public override void Update(float dt)
    {
        if (status == EnemyHitBackStatus.Prepare)
        {
            _currentDelay += dt;

            if (_currentDelay >= _delay)
            {
                status = EnemyHitBackStatus.Anime;
            }
        }
        else if (status == EnemyHitBackStatus.Anime)
        {
            _currentDelay += dt;

            if (_currentDelay >= _delay)
            {
                status = EnemyHitBackStatus.Over;
            }
        }

        if (_moveStatus == EnemyHitBackMoveStatus.Start)
        {
            _currentMoveDelay += dt;
            // Example: scale.x 1, speed 300 and dt 0.02 move the node 6 units toward negative x.
            enemy.node.x -= enemy.node.scale.x * enemy.negativeConfig.speed * dt;
        }
    }

    public override void WillExit(State nextState, bool disposed)
    {
        // Resetting both statuses lets the next entry restart the animation and stop any leftover
        // slide.
        status = EnemyHitBackStatus.None;
        moveStatus = EnemyHitBackMoveStatus.None;
        enemy.enemyNode.sa.AnimationState.Event -= AnimationEvent;
        base.WillExit(nextState, disposed);
    }

    protected virtual void AnimationEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "hitback.move.start")
        {
            moveStatus = EnemyHitBackMoveStatus.Start;
        }
        else if (e.Data.Name == "hitback.move.stop")
        {
            moveStatus = EnemyHitBackMoveStatus.Stop;
        }
    }
}
