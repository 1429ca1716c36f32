/*
 * Waits out the back animation time that HeroBack left in hero.currentBackDelay, then requests
 * HeroHold; any next state may interrupt it.
 */
using UnityEngine;

public enum HeroBackOverStatus
{
    None,
    Anime,
    Over
}

// 飞跃结束
public class HeroBackOver : HeroState
{
    public float _currentDelay;
    public float _delay;
    private HeroBackOverStatus _status;

    public override string stateType { get { return State.HeroBackOver; } }
    public HeroBackOverStatus status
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

            _currentDelay = 0;
            _status = value;
            if (_status == HeroBackOverStatus.Anime)
            {
                // A value at or below zero ends the state on the first Update, since the
                // accumulated time already meets it.
                _delay = hero.currentBackDelay;
            }
            else if (_status == HeroBackOverStatus.Over)
            {
                machine.TryEnter(State.HeroHold);
            }
        }
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        status = HeroBackOverStatus.Anime;
    }

    public override bool IsValidNextState(State nextState)
    {
        return true;
    }

    public override void Update(float dt)
    {
        if (status == HeroBackOverStatus.Anime)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBackOverStatus.Over;
            }
        }
    }

    public override void WillExit(State nextState, bool disposed)
    {
        // Resetting to None lets the next DidEnter change status to Anime again, because the
        // setter ignores equal values.
        status = HeroBackOverStatus.None;
        base.WillExit(nextState, disposed);
    }
}
