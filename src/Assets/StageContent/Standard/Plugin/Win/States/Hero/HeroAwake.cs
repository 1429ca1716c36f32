/*
 * Wake-up transition: on entry it decrements hero.hideUICount and immediately requests HeroHold,
 * so it does no per-frame work. Only HeroHold, or a null state, may follow it.
 */
using UnityEngine;

// 苏醒
public class HeroAwake : HeroState
{
    public override string stateType { get { return State.HeroAwake; } }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        hero.hideUICount--;
        machine.TryEnter(State.HeroHold);
    }

    public override bool IsValidNextState(State nextState)
    {
        return nextState == null || nextState.stateType == State.HeroHold;
    }

    public override void Update(float dt)
    {

    }

    public override void WillExit(State nextState, bool disposed)
    {
        base.WillExit(nextState, disposed);
    }
}
