/// <summary>
/// Sets up an enemy as it first appears. On entry it moves the enemy just off-screen, plays the
/// hold animation and triggers its health skill, then at once requests EnemyHidden when
/// config.prepare is "falling", otherwise EnemyHold. Update is empty, so leaving depends on that
/// request; only hold, hidden or death are accepted next.
/// </summary>
public class EnemyPrepare : EnemyState {
	public override string stateType { get { return State.EnemyPrepare; } }

    public const string Normal = "normal";
    public const string Falling = "falling";

	public override void DidEnter(State previousState)
	{
		base.DidEnter(previousState);

        this.resetStartPoint();

		enemy.playHoldAnime();
		enemy.triggerHealthSkill();

        if (this.enemy.enemyData.config.prepare == Falling)
        {
            this.machine.TryEnter(State.EnemyHidden);
        }
        else
        {
            this.machine.TryEnter(State.EnemyHold);
        }
	}

	public override bool IsValidNextState(State nextState)
	{
		return nextState != null &&
            (nextState.stateType == State.EnemyHold || nextState.stateType == enemy.deathStateType || 
                nextState.stateType == State.EnemyHidden);
	}

	public override void Update(float dt)
	{
	
	}

	public override void WillExit(State nextState, bool disposed)
    {
		base.WillExit(nextState, disposed);
	}
}
