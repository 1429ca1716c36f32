
/// <summary>
/// Shield foe attack: while enemyData.shield is above zero, updatePrepareAction waits until the
/// ShieldFoe's stored shieldCount reaches attackConfig.hitCount, then moves to the Anime phase,
/// triggering the bloody skill on the first cycle only. Once shield is zero or less the state ends,
/// and _nextStateType then leads to the foe's transform state instead of the base attack's next
/// one.
/// </summary>
public class FoeShieldAttack : FoeAttack
{
	public override string stateType
	{
		get { return State.FoeShieldAttack; }
	}
	public override string _nextStateType
	{
		get
		{
			if (!(enemyData.shield > 0)) {
				return enemyData.transformStateType;
			}
			return base._nextStateType;
		}
	}
	public FoeShieldAttackConfig attackConfig { get; private set; }


	public override void DidEnter(State previousState)
	{
		base.DidEnter(previousState);
	}

	public override void WillExit(State nextState, bool disposed)
	{
		base.WillExit(nextState, disposed);
	}

	public override void LoadConfig()
	{
		base.LoadConfig();

		attackConfig = (FoeShieldAttackConfig)config;
	}

	public override void UnloadConfig()
	{
		base.UnloadConfig();

		attackConfig = null;
	}

	protected override void runPrepareAction()
	{
		enemy.playHoldAnime();
	}

	protected override void updatePrepareAction(float dt)
	{
		ShieldFoe shieldFoe = (ShieldFoe)enemy;

		if (enemyData.shield > 0) {
			if (shieldFoe.shieldCount >= attackConfig.hitCount)
			{
				status = FoeAttackStatus.Anime;
				if (shieldFoe.shieldCycle == 0) {
					shieldFoe.triggerBloodySkill(attackConfig.bloody);
				}
				shieldFoe.shieldCycle++;
				// Only hitCount is subtracted, so any surplus carries over: shieldCount 7 with
				// hitCount 3 leaves 4, enough for another attack.
				shieldFoe.shieldCount -= attackConfig.hitCount;
			}
		}
		else {
			stateOver();
		}
	}
}
