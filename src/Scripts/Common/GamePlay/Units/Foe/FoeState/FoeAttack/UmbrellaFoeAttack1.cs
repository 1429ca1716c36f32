/// <summary>
/// Umbrella foe attack split into timed sub-steps run from updateAnimeAction: Prepare plays the
/// prepare animation for its length, Stay loops the warning animation and shows a warning area for
/// warningTime, and Over plays the attack animation and removes the warning, after which the parent
/// status becomes Hold. Each step's delay is set by the setter, which also zeroes the elapsed time.
/// The state always continues to the foe's move state.
/// </summary>
public enum UmbrellaFoeAttack1Status
{
	None,
	Prepare,
	Stay,
	Over
}


public class UmbrellaFoeAttack1 : FoeAttack
{
	private float _attackDelay;
	private float _currentAttackDelay;

	public override string stateType
	{
		get { return State.UmbrellaFoeAttack1; }
	}
	public override string _nextStateType
	{
		get { return enemyData.moveStateType; }
	}
	public UmbrellaFoeAttack1Config attack1Config;

	public UmbrellaFoe umbrellaFoe;
	private UmbrellaFoeAttack1Status _attackStatus;
	public UmbrellaFoeAttack1Status attackStatus
	{
		get { return _attackStatus; }
		set
		{
			if (_attackStatus == value)
				return;

			_currentAttackDelay = 0f;
			_attackStatus = value;

			if (_attackStatus == UmbrellaFoeAttack1Status.Prepare)
			{
				_attackDelay = enemy.enemyNode.sa.setAnimation(enemy.attackPrepareAnime, false, 0, 0f);
				return;
			}

			if (_attackStatus == UmbrellaFoeAttack1Status.Stay)
			{
				_attackDelay = attack1Config.warningTime;
				enemy.enemyNode.sa.setAnimation(enemy.attackWarnAnime, true, 0, 0f);
				umbrellaFoe.createWarning (_attackDelay, attack1Config.damageRange);
				if (umbrellaFoe.isFaceRight) {
					umbrellaFoe.effectNode.SetPivot (0, 1, true);
				} else {
					umbrellaFoe.effectNode.SetPivot (1, 1, true);
				}
				return;
			}

			if (_attackStatus == UmbrellaFoeAttack1Status.Over)
			{
				_attackDelay = enemy.enemyNode.sa.setAnimation(enemy.getAttackAnime(config), false, 0, 0f);
				umbrellaFoe.deleteWarning ();
			}
		}
	}

	public override void LoadConfig()
	{
		base.LoadConfig();

		attack1Config = (UmbrellaFoeAttack1Config)config;
	}

	public override void DidEnter(State previousState)
	{
		base.DidEnter(previousState);

		umbrellaFoe = (UmbrellaFoe)enemy;
	}

	public override void WillExit(State nextState, bool disposed)
	{
		// Resetting to None lets the next entry's Prepare assignment pass the equality check.
		attackStatus = UmbrellaFoeAttack1Status.None;
		// Leaving before Over never reaches the Over branch's deleteWarning, so it is called here
		// as well.
		umbrellaFoe.deleteWarning();
		umbrellaFoe = null;

		base.WillExit(nextState, disposed);
	}

	public override void UnloadConfig()
	{
		base.UnloadConfig();

		attack1Config = null;
	}

	protected override void updateAnimeAction(float dt)
	{
		if (_attackStatus == UmbrellaFoeAttack1Status.Prepare)
		{
			_currentAttackDelay += dt;

			if (_currentAttackDelay >= _attackDelay)
			{
				attackStatus = UmbrellaFoeAttack1Status.Stay;
				return;
			}
		}
		else if (_attackStatus == UmbrellaFoeAttack1Status.Stay)
		{
			_currentAttackDelay += dt;

			if (_currentAttackDelay >= _attackDelay)
			{
				attackStatus = UmbrellaFoeAttack1Status.Over;
				return;
			}
		}
		else if (_attackStatus == UmbrellaFoeAttack1Status.Over)
		{
			_currentAttackDelay += dt;

			if (_currentAttackDelay >= _attackDelay)
			{
				status = FoeAttackStatus.Hold;
			}
		}
	}

	protected override void runAtkAction()
	{
		// _delay is made the largest float so it is never reached; this phase ends when the Over
		// sub-step sets Hold.
		_delay = float.MaxValue;
		attackStatus = UmbrellaFoeAttack1Status.Prepare;
	}
}
