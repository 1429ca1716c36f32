/*
 * Dodge: the hero moves backward a fixed 215 times backMoveRate over 8/60 s, then hands over to
 * HeroBackOver, which waits out the rest of the back animation stored in hero.currentBackDelay.
 * Entering sets heroData.hasBack, which the attack damage step reads when choosing its vampire
 * rate and damage source.
 */
using System.Linq;
using UnityEngine;

public enum HeroBackStatus
{
    None,
    Move,
    Over
}

// 闪避
public class HeroBack : HeroState
{
    public float _currentDelay;
    public float _delay;
    public float _animeDelay;
    public float _moveDistance;
    private HeroBackStatus _status;

    public override string stateType { get { return State.HeroBack; } }
    public HeroBackStatus status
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
            if (_status == HeroBackStatus.Move)
            {
                hero.triggerBackStart();
                hero.currentBackDelay = hero.heroNode.sa.setAnimation("back", false);
                _delay = 8 / 60f;
                // Leaves HeroBackOver the animation time after the move window; a 0.5 s animation
                // leaves about 0.367 s.
                hero.currentBackDelay -= _delay;
            }
            else if (_status == HeroBackStatus.Over)
            {
                hero.triggerBackStop();
                machine.TryEnter(State.HeroBackOver);
            }
        }
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        hero.heroData.hasBack = true;
        _moveDistance = 215 * hero.heroData.backMoveRate;

        status = HeroBackStatus.Move;

        GameSoundManager.playSFX(CommonDefine.RetreatSFX);
    }

    public override bool IsValidNextStateWhenNext(State nextState)
    {
        return IsValidNextState(nextState) && nextState.stateType != State.HeroHold;
    }

    public override bool IsValidNextState(State nextState)
    {
        return nextState != null && !(nextState.stateType == State.HeroAttack || nextState.stateType == State.HeroHurt || nextState.stateType == State.HeroBack || nextState.stateType == State.HeroCharge);
    }

    public override void Update(float dt)
    {
        if (status == HeroBackStatus.Move)
        {
            // Moves at a constant speed and clips the last frame to the time left, so the total
            // equals _moveDistance. With 215 units, 8/60 s and dt 0.1, the frames move 161.25 and
            // then 53.75.
            float toMove = Mathf.Min(_delay - _currentDelay, dt) * _moveDistance / _delay;
            // Backward means against the sign of the x scale.
            hero.movePositionX(hero.node.x - hero.node.scale.x * toMove);
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBackStatus.Over;
            }
        }
    }

    public override void WillExit(State nextState, bool disposed)
    {
        status = HeroBackStatus.None;
        base.WillExit(nextState, disposed);
    }
}
