/*
 * Death state for a bomb enemy: on entry it shows the enemy's warning for _delay, and when the
 * death action ends it asks for EnemyBomb, the only next state it accepts.
 */
using UnityEngine;
using Spine;

public class BombEnemyDeath : EnemyDeath
{
    public override string stateType => State.BombEnemyDeath;

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);
        ((BombEnemy)enemy).createWarning(_delay);
    }

    public override bool IsValidNextState(State nextState)
    {
        return nextState != null && nextState.stateType == State.EnemyBomb;
    }

    public override void WillExit(State nextState, bool disposed)
    { 
        status = EnemyDeathStatus.None;
        base.WillExit(nextState, disposed);
    }

    public override void runOverAction()
    {
        machine.TryEnter(State.EnemyBomb);
    }
}
