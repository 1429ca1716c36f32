/*
 * Move state for foes: on entry it looks up a move target, walks toward it while out of range, and
 * once in range waits out the foe's cooldown before ending, so FoeState continues to the attack
 * state. Its status runs Prepare (find a target, retrying every second), Stay (walk), CheckAttack
 * (hold and count attack delay) and Over (end). The target setter subscribes to the target's death
 * event and position changes, which send the foe back to Prepare or re-check range, and WillExit
 * clears the target so those handlers are removed.
 */
using UnityEngine;

public enum FoeMoveStatus
{
	None,
	Prepare,
	Stay,
	CheckAttack,
	Over
}

public class FoeMove : FoeState
{
	public override string stateType
	{
		get { return State.FoeMove; }
	}
	public override string _nextStateType
	{
		get { return enemyData.attackStateType; }
	}
	public FoeMoveConfig config { get; private set; }
	protected HealthUnit _target;
	public HealthUnit target
	{
		get
		{
			return _target;
		}
		set
		{
			if (_target == value)
				return;

			if (_target != null) {
				beforeClearTarget();
				_target = null;
			}
			_target	= value;
			if (_target != null) {
				afterSetTarget();
			}
		}
	}
	public float _currentDelay;
	public float _delay;
	private FoeMoveStatus _status;
	public FoeMoveStatus status
	{
		get { return _status; }

		set
		{
			if (_status == value)
				return;

			_status = value;
			_currentDelay = 0f;

			if (_status == FoeMoveStatus.Prepare) {
				runPrepareAction();
				return;
			}

			if (_status == FoeMoveStatus.Stay)
			{
				runStayAction();
				return;
			}

			if (_status == FoeMoveStatus.Over)
			{
				runOverAction();
				return;
			}

			if (_status == FoeMoveStatus.CheckAttack)
			{
				runCheckAttackAction();
				return;
			}
		}
	}

	public override void Init(StateMachine machine)
	{
		base.Init(machine);
	}

	public override bool IsValidNextState(State nextState)
	{
		return true;
	}

	public override void DidEnter(State previousState)
	{
		base.DidEnter(previousState);
		postNotification = false;
		enterPrepareAction(previousState);
	}

	public override void Update(float dt)
	{
		if (_status == FoeMoveStatus.Prepare)
		{
			updatePrepareAction(dt);
			return;
		}
		if (_status == FoeMoveStatus.Stay)
		{
			updateStayAction(dt);
			return;
		}
		if (_status == FoeMoveStatus.CheckAttack)
		{
			updateCheckAttackAction(dt);
			return;
		}
	}

	public override void WillExit(State nextState, bool disposed)
	{
		target = null;
		status = FoeMoveStatus.None;

		base.WillExit(nextState, disposed);
	}

	public override void LoadConfig()
	{
		base.LoadConfig();

		config = enemyData.moveConfig;
	}

	public override void UnloadConfig()
	{
		base.UnloadConfig();

		config = null;
	}

	private void beforeClearTarget()
	{
		target.unitData.unitDeadEvent -= onUnitChanged;
		target.node.onPositionChanged.Remove(onUnitPosChanged);
	}

	private void afterSetTarget()
	{
		// Removing first keeps a single subscription if this handler was already attached.
		target.unitData.unitDeadEvent -= onUnitChanged;
		target.unitData.unitDeadEvent += onUnitChanged;
		target.node.onPositionChanged.Add(onUnitPosChanged);
	}

	public bool postNotification { get; private set; }

	public virtual void enterPrepareAction(State previousState)
	{
		status = FoeMoveStatus.Prepare;
	}

	public virtual void runPrepareAction()
	{
		_delay = 1f;
		getMoveTarget ();
	}

	public virtual void runStayAction()
	{
		enemy.resetDirection();
		enemyNode.sa.setAnimation(enemy.getWalkAnime(config.speed), true, 0, 0f);
	}

	public virtual void runOverAction()
	{
		stateOver();
	}

	public virtual void runCheckAttackAction()
	{
		enemy.playHoldAnime();
		_delay = enemy.enemyData.cooldown;
	}

	private void updatePrepareAction(float dt)
	{
		// With no target, the lookup is retried every _delay seconds, which runPrepareAction sets
		// to 1.
		if (target == null) {
			_currentDelay += dt;
			if (_currentDelay >= _delay) {
				_currentDelay = 0;
				getMoveTarget ();
			}
			return;
		}

		if (enemy.nearbyTarget (target, config.range)) {
			status = FoeMoveStatus.CheckAttack;
		}
		else {
			status = FoeMoveStatus.Stay;
		}
	}

	public virtual bool updateStayAction(float dt)
	{
		// Returns true only when the foe stepped forward this frame.
		bool result = true;

		if (enemy.nearbyTarget (target, config.attackRange)) {
			updateCheckAttackAction(dt);
			if (status == FoeMoveStatus.Over) {
				return false;
			}
		}

		// Inside gap the foe stops walking; it only moves on to CheckAttack when it is also within
		// range.
		if (enemy.nearbyTarget (target, config.gap)) {
			if (enemy.nearbyTarget (target, config.range)) {
				status = FoeMoveStatus.CheckAttack;
				return false;
			}
			result = false;
		}

		if (!result) {
			return false;
		}

		// The guide notification is posted at most once per entry, when the foe comes within 550
		// horizontally of the hero.
		if (postNotification == false && Mathf.Abs (enemy.node.x - hero.node.x) <= 550) {
			GameLib.NotificationCenter.NotificationCenter.Default.Post("GuideEnemyNearHeroNotification", null, null, false);
			postNotification = true;
		}
		var speed = enemy.node.x + enemy.node.scale.x * config.speed * dt;
		enemy.node.x = speed;
		enemy.node.x = enemy.getTargetX(target);
		return true;
	}

	public virtual void updateCheckAttackAction(float dt)
	{
		// Only the hero is attacked, and only while it is active and the foe can attack; otherwise
		// the attack delay does not advance.
		if (target != hero) {
			return;
		}

		if (!target.active) {
			return;
		}

		if (!enemy.canAttack) {
			return;
		}

		enemy.updateAttackDelay (dt);

		// _delay here is the foe's cooldown, set when CheckAttack was entered.
		if (enemy.currentAttackDelay >= _delay) {
			status = FoeMoveStatus.Over;
		}
	}

	public virtual void onUnitChanged()
	{
		target = null;
		// If status is already Prepare the setter ignores this, and updatePrepareAction retries
		// the lookup on its timer.
		status = FoeMoveStatus.Prepare;
	}

	public virtual void onUnitPosChanged()
	{
		if (status != FoeMoveStatus.CheckAttack) {
			return;
		}

		if (!enemy.isFrontTarget (target)) {
			onUnitChanged();
			return;
		}

		// A zero step re-checks range: still in range keeps CheckAttack, out of range switches to
		// Stay.
		updatePrepareAction (0f);
	}

	private void getMoveTarget()
	{
		target = enemy.getMoveTarget ();
	}
}
