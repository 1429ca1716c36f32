/// <summary>
/// Plays the foe's retransform animation, ends into the prepare state once it has run its length,
/// and refuses a switch to the hurt state meanwhile.
/// </summary>
public class FoeRetransform : FoeState
{
	public override string stateType
	{
		get { return State.FoeRetransform; }
	}
	public override string _nextStateType
	{
		get { return enemyData.prepareStateType; }
	}

	private float _currentDelay = 0f;
	private float _delay = 0f;

	public override void Init(StateMachine machine)
	{
		base.Init(machine);
	}

	public override bool IsValidNextState(State nextState)
	{
		return (nextState != null && nextState.stateType != enemyData.hurtStateType);
	}

	public override void DidEnter(State previousState)
	{
		base.DidEnter(previousState);

		_currentDelay = 0f;
		_delay = enemyNode.sa.setAnimation(enemy.retransformAnime, false, 0, 0f);
	}

	public override void Update(float dt)
	{
		base.Update(dt);

		_currentDelay += dt;

		if (_currentDelay >= _delay)
		{
			stateOver();
		}
	}

	public override void WillExit(State nextState, bool disposed)
	{
		base.WillExit(nextState, disposed);

		// The stage drops only if the animation finished; leaving earlier keeps the current stage.
		if (_currentDelay >= _delay) {
			enemyData.decreaseStage();
		}
	}
}
