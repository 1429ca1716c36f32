/// <summary>
/// Shared base for negative-effect states: when one ends, the foe returns to its move state, and
/// any non-null next state is accepted.
/// </summary>
public class FoeNegative : FoeState
{
	public override string stateType
	{
		get { return State.FoeNegative; }
	}
	public override string _nextStateType
	{
		get { return enemyData.moveStateType; }
	}

	public override void Init(StateMachine machine)
	{
		base.Init(machine);
	}

	public override bool IsValidNextState(State nextState)
	{
		return nextState != null;
	} 

	public override void DidEnter(State previousState)
	{
		base.DidEnter(previousState);
	}

	public override void WillExit(State nextState, bool disposed)
	{
		base.WillExit(nextState, disposed);
	}
}
