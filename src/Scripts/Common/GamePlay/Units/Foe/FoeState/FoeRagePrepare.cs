/// <summary>
/// Starts a foe's rage: it plays the rage-prepare animation for its length, then calls startRage
/// and continues to the move state; only the move or death state may follow.
/// </summary>
public enum FoeRagePrepareStatus
{
	None,
	Anime,
	Over
}

public class FoeRagePrepare : FoeState
{
	public override string stateType
	{
		get { return State.FoeRagePrepare; }
	}
	public override string _nextStateType
	{
		get { return enemyData.moveStateType; }
	}

	private float _currentDelay = 0f;
	private float _delay = 0f;
	private FoeRagePrepareStatus _status;
	public FoeRagePrepareStatus status
	{
		get { return _status; }
		set
		{
			if (_status == value)
				return;

			_currentDelay = 0f;
			_status = value;

			if (_status == FoeRagePrepareStatus.Anime) {
				// A null animation leaves the delay at 0, ending the state on the first Update.
				_delay = 0f;
				if (enemy.ragePrepareAnime != null) {
					_delay = enemy.enemyNode.sa.setAnimation (enemy.ragePrepareAnime, false, 0, 0f);
				}
			}
			else if (_status == FoeRagePrepareStatus.Over) {
				// startRage is called before stateOver, which asks the machine for the next state.
				enemyData.startRage ();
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

		status = FoeRagePrepareStatus.Anime;
	}

	public override void Update(float dt)
	{
		if (status == FoeRagePrepareStatus.Anime) {
			_currentDelay += dt;

			if (_currentDelay >= _delay) {
				status = FoeRagePrepareStatus.Over;
			}
		}
	}

	public override void WillExit(State nextState, bool disposed)
	{
		// Back to None so a later entry can set Anime again past the equality check.
		status = FoeRagePrepareStatus.None;

		base.WillExit(nextState, disposed);
	}
}
