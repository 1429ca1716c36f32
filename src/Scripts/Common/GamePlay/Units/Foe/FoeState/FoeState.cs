/*
 * Common base for foe states: entry loads the config and sets stateStatus to Prepare, exit unloads
 * it, and subclasses call stateOver when done. stateOver picks the next state: death if the foe is
 * inactive, else enemyData.nextStateType if set, else the subclass's _nextStateType, where an
 * empty string means no switch. uiStatus pairs with the foe's hideUICount, Hide adding one and
 * Show removing one.
 */
using EducationUI;
using GameLib.NotificationCenter;

public enum FoeStateStatus
{
	None,
	Prepare,
	Stay,
	Over
}

public enum FoeUIStatus
{
	None,
	Show,
	Hide
}

public abstract class FoeState : State
{
	public Foe enemy { get; protected set; }
	public EnemyNode enemyNode { get { return enemy.enemyNode; } }
	public FoeData enemyData { get { return enemy.enemyData; } }
	public Hero hero { get; protected set; }

	private FoeStateStatus _stateStatus;

	public virtual string nextStateType
	{
		get
		{
			if (enemy.active) {
				if (enemyData.nextStateType != null) {
					return enemyData.nextStateType;
				}
				return _nextStateType;
			}
			return State.FoeDeath;
		}
	}
	public virtual string _nextStateType
	{
		get { return string.Empty; }
	}
	public HealthUnit attackTarget
	{
		get { return hero; }
	}

	public FoeStateStatus stateStatus
	{
		get 
		{
			return _stateStatus;
		}

		set
		{
			if (_stateStatus == value)
				return;

			_stateStatus = value;

			if (_stateStatus == FoeStateStatus.Stay)
			{
				string nextStateType = this.nextStateType;
				if (nextStateType != string.Empty) {
					this.machine.TryEnter(nextStateType);
				}
				// The one-off override is cleared after use so later endings fall back to
				// _nextStateType.
				enemyData.nextStateType = null;
				// Ending in Over rather than Stay lets a later stateOver pass the equality check
				// and fire again.
				stateStatus = FoeStateStatus.Over;
			}
		}
	}

	private FoeUIStatus _uiStatus;
	public FoeUIStatus uiStatus
	{
		get { return _uiStatus; }

		set
		{
			if (_uiStatus == value)
				return;

			_uiStatus = value;

			if (_uiStatus == FoeUIStatus.Show)
			{
				enemy.hideUICount--;
				return;
			}

			if (_uiStatus == FoeUIStatus.Hide)
			{
				enemy.hideUICount++;
				return;
			}
		}
	}

	public override void Init(StateMachine machine)
	{
		base.Init(machine);
		enemy = this.unit as Foe;
		hero = unitMgr.hero;
		uiStatus = FoeUIStatus.None;
	}

	public override void DidEnter(State previousState)
	{
		// Config is loaded before statePrepare so subclasses can read it in their own DidEnter
		// after calling base.DidEnter.
		LoadConfig();
		statePrepare ();
	}

	public override void Update(float dt)
	{
		base.Update(dt);
	}

	public override void WillExit(State nextState, bool disposed)
	{
		UnloadConfig();
	}

	public virtual void LoadConfig()
	{

	}

	public virtual void UnloadConfig()
	{

	}

	protected void statePrepare()
	{
		stateStatus = FoeStateStatus.Prepare;
	}

	protected void stateOver()
	{
		stateStatus = FoeStateStatus.Stay;
	}

	protected bool isStateOver
	{
		get { return stateStatus == FoeStateStatus.Over; }
	}
}
