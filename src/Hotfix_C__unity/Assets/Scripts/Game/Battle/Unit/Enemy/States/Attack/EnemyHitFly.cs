/*
 * Throws an enemy into the air. Prepare shakes the main node and plays the hit-fly animation;
 * Anime waits out the rest of negativeConfig.effectTime; Over sends an inactive enemy to its death
 * state and an active one to the hit-fly-over state for landing. Spine events "hitfly.move.start"
 * and "hitfly.move.stop" toggle a separate move status, and while it is Start the node slides
 * against its facing each Update. hiddenCount is raised for the whole stay and lowered on exit.
 */
using Spine;
using UnityEngine;

public enum EnemyHitFlyStatus
{
    None,
    Prepare,
    Anime,
    Over
}

public enum EnemyHitFlyMoveStatus
{
    None,
    Start,
    Stop
}

public class EnemyHitFly : EnemyState
{
    public float _currentDelay;
    /// <summary>
    /// _delay holds the animation length during Prepare and the remaining effect time during Anime.
    /// </summary>
    public float _delay;

    private EnemyHitFlyStatus _status;

    public float _currentMoveDelay;
    private EnemyHitFlyMoveStatus _moveStatus;


    public override string stateType
    {
        get { return State.EnemyHitFly; }
    }

    public EnemyHitFlyStatus status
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
            if (_status == EnemyHitFlyStatus.Prepare)
            {
                mainNode.runShakeAnimation();
                _delay = enemy.enemyNode.sa.setAnimation(enemy.hitflyAnime, false, 0, 0);
            }
            else if (_status == EnemyHitFlyStatus.Anime)
            {
                // With effectTime 1.2 and a 0.5 animation, Anime lasts 0.7; a longer animation
                // gives 0, so Over follows on the next Update.
                _delay = Mathf.Max(0, enemy.negativeConfig.effectTime - _delay);
            }
            else if (_status == EnemyHitFlyStatus.Over)
            {
                if (!enemy.active)
                {
                    machine.TryEnter(enemy.deathStateType);
                }
                else
                {
                    // An enemy that is still active lands through the hit-fly-over state rather
                    // than going straight back to hold.
                    machine.TryEnter(State.EnemyHitFlyOver);
                }
            }
        }
    }

    public EnemyHitFlyMoveStatus moveStatus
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

        // This is matched by the decrement in WillExit, so every entry and exit leaves hiddenCount
        // where it started.
        enemy.hiddenCount++;
        enemy.enemyNode.sa.AnimationState.Event += AnimationEvent;
        status = EnemyHitFlyStatus.Prepare;
    }

    public override bool IsValidNextState(State nextState)
    {
        // A hurt cannot interrupt the flight.
        return nextState != null && nextState.stateType != State.EnemyHurt;
    }

    public override void Update(float dt)
    {
        if (status == EnemyHitFlyStatus.Prepare)
        {
            _currentDelay += dt;

            if (_currentDelay >= _delay)
            {
                status = EnemyHitFlyStatus.Anime;
            }
        }
        else if (status == EnemyHitFlyStatus.Anime)
        {
            _currentDelay += dt;

            if (_currentDelay >= _delay)
            {
                status = EnemyHitFlyStatus.Over;
            }
        }

        if (_moveStatus == EnemyHitFlyMoveStatus.Start)
        {
            _currentMoveDelay += dt;
            // Example: scale.x -1, speed 200 and dt 0.05 move the node 10 units toward positive x,
            // away from its facing.
            enemy.node.x -= enemy.node.scale.x * enemy.negativeConfig.speed * dt;
        }
    }

    public override void WillExit(State nextState, bool disposed)
    {
        enemy.enemyNode.sa.AnimationState.Event -= AnimationEvent;
        status = EnemyHitFlyStatus.None;
        moveStatus = EnemyHitFlyMoveStatus.None;
        enemy.hiddenCount--;
        base.WillExit(nextState, disposed);
    }

    protected virtual void AnimationEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "hitfly.move.start")
        {
            moveStatus = EnemyHitFlyMoveStatus.Start;
        }
        else if (e.Data.Name == "hitfly.move.stop")
        {
            moveStatus = EnemyHitFlyMoveStatus.Stop;
        }
    }
}
