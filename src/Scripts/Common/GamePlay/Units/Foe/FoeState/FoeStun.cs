/*
 * Stun reaction for foes: it plays the hurt animation once, then loops the stun animation for the
 * rest of the effect time and ends into the move state. A foe that is already inactive goes
 * straight to its death state instead, and a switch to the hurt state is refused while stunned.
 */
using UnityEngine;

public enum FoeStunStatus
{
	None,
	Prepare,
	Anime,
	Over
}

public class FoeStun : FoeNegative
{
	public override string stateType
	{
		get { return State.FoeStun; }
	}

	public float _currentDelay;
	public float _delay;
	private FoeStunStatus _status;
	public FoeStunStatus status
	{
		get { return _status; }
		set
		{
			if (_status == value)
				return;

			_currentDelay = 0f;
			_status = value;

			if (_status == FoeStunStatus.Prepare)
			{
				_delay = enemy.enemyNode.sa.setAnimation(enemy.getHurtAnime, false, 0, 0f);
				return;
			}

			if (_status == FoeStunStatus.Anime)
			{
				enemy.enemyNode.sa.setAnimation(enemy.getStunAnime, true, 0, 0f);
				// _delay still holds the hurt animation's length here, so the total is effectTime:
				// effectTime 2 with a 0.5 hurt animation leaves 1.5 of stun loop, and a longer
				// hurt animation leaves 0.
				_delay = Mathf.Max(0f, enemy.negativeConfig.effectTime - _delay);
				return;
			}

			if (_status == FoeStunStatus.Over)
			{
				stateOver();
				return;
			}
		}
	}

	public override void DidEnter(State previousState)
	{
		base.DidEnter(previousState);

		if (!enemy.active) {
			enemy.enterDeathState();
			return;
		}

		status = FoeStunStatus.Prepare;
	}

	public override bool IsValidNextState(State nextState)
	{
		return (nextState != null && nextState.stateType != enemyData.hurtStateType);
	}

	public override void Update(float dt)
	{
		if (status == FoeStunStatus.Prepare)
		{
			_currentDelay += dt;

			if (_currentDelay >= _delay)
			{
				status = FoeStunStatus.Anime;
				return;
			}
		}
		else if (status == FoeStunStatus.Anime)
		{
			_currentDelay += dt;

			if (_currentDelay >= _delay)
			{
				status = FoeStunStatus.Over;
				return;
			}
		}
	}

	public override void WillExit(State nextState, bool disposed)
	{
		status = FoeStunStatus.None;

		base.WillExit(nextState, disposed);
	}
}
