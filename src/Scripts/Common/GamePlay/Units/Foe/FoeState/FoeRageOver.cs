/// <summary>
/// Ends a foe's rage: it plays the rage-over animation for its length, then calls stopRage and
/// continues to the move state; only the move or death state may follow.
/// </summary>
public enum FoeRageOverStatus
{
	None,
	Anime,
	Over
}

public class FoeRageOver : FoeState
{
	public override string stateType
	{
		get { return State.FoeRageOver; }
	}
	public override string _nextStateType
	{
		get { return enemyData.moveStateType; }
	}

	private float _currentDelay = 0f;
	private float _delay = 0f;
	private FoeRageOverStatus _status;
	public FoeRageOverStatus status
	{
		get { return _status; }
		set
		{
			if (_status == value)
				return;

			_currentDelay = 0f;
			_status = value;

			if (_status == FoeRageOverStatus.Anime) {
				// Without an animation the delay stays 0, so the first Update ends the state.
				_delay = 0f;
				if (enemy.rageOverAnime != null) {
					_delay = enemy.enemyNode.sa.setAnimation (enemy.rageOverAnime, false, 0, 0f);
				}
			}
			else if (_status == FoeRageOverStatus.Over) {
				// stopRage comes before stateOver, which asks the machine for the next state.
				enemyData.stopRage ();
				stateOver ();
			}
		}
	}

	public override void Init(StateMachine machine)
	{
		base.Init(machine);
	}

	public override bool IsValidNextState(State nextState)
	{
		return (nextState != null && (nextState.stateType == enemyData.deathStateType || nextState.stateType == enemyData.moveStateType));
	} 

	public override void DidEnter(State previousState)
	{
		base.DidEnter(previousState);

		status = FoeRageOverStatus.Anime;
	}

	public override void Update(float dt)
	{
		if (status == FoeRageOverStatus.Anime) {
			_currentDelay += dt;

			if (_currentDelay >= _delay) {
				status = FoeRageOverStatus.Over;
			}
		}
	}

	public override void WillExit(State nextState, bool disposed)
	{
		// Resetting to None lets the next entry's Anime assignment pass the equality check.
		status = FoeRageOverStatus.None;

		base.WillExit(nextState, disposed);
	}
}
