/// <summary>
/// Entry state for a foe: it plays the prepare animation if one is set and, once that finishes,
/// plays the hold animation and ends into the move state. While it lasts, the foe's invincible and
/// hidden-UI counters are each raised by one and lowered again in WillExit. Only the move or death
/// state may follow.
/// </summary>
public enum FoePrepareStatus
{
	None,
	Stay,
	Over
}

public class FoePrepare : FoeState
{
	public override string stateType
	{
		get { return State.FoePrepare; }
	}
	public override string _nextStateType
	{
		get { return enemyData.moveStateType; }
	}

	private float _currentDelay;
	private float _delay;
	private FoePrepareStatus _status;
	private FoePrepareStatus status
	{
		get { return _status; }
		set
		{
			if (_status == value)
				return;

			_currentDelay = 0f;
			_status = value;

			if (_status == FoePrepareStatus.Stay)
			{
				_delay = enemyNode.sa.setAnimation(enemy.prepareAnime, false, 0, 0f);
				return;
			}

			if (_status == FoePrepareStatus.Over)
			{
				enemy.playHoldAnime();
				stateOver();
				return;
			}
		}
	}

	public override bool IsValidNextState(State nextState)
	{
		return (nextState != null && (nextState.stateType == enemyData.moveStateType || nextState.stateType == enemyData.deathStateType));
	}

	public override void DidEnter(State previousState)
	{
		base.DidEnter(previousState);

		// A null previous state marks the first entry, the only time the start point is reset and
		// the health skill triggered.
		if (previousState == null) {
			enemy.resetStartPoint();
			enemy.triggerHealthSkill();
		}

		if (enemy.prepareAnime == string.Empty) {
			status = FoePrepareStatus.Over;
		}
		else {
			status = FoePrepareStatus.Stay;
		}
		enemy.invincibleCount++;
		enemy.hideUICount++;
	}

	public override void Update(float dt)
	{
		base.Update(dt);

		if (_status == FoePrepareStatus.Stay) {
			_currentDelay += dt;
			if (_currentDelay >= _delay) {
				status = FoePrepareStatus.Over;
			}
		}
	}

	public override void WillExit(State nextState, bool disposed)
	{
		enemy.invincibleCount--;
		enemy.hideUICount--;
		status = FoePrepareStatus.None;
		status = FoePrepareStatus.None;

		base.WillExit(nextState, disposed);
	}
}
