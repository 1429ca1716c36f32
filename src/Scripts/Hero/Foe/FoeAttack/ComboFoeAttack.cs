/*
 * Runs an attack several times, holding between runs. runAtkAction may show a warning sized to the
 * dash distance; atkMoveStart removes it and atkMoveStop enters Hold. runHoldAction loops "yun"
 * and takes the next holdTime; Update waits that long, then skillStatus Over turns the enemy
 * around and restarts Anime, until every hold time has been used and the attack ends.
 */
using UnityEngine;

public enum ComboFoeAttackStatus
{
	None,
	Hold,
	Attack,
	Over
}

public class ComboFoeAttack : FoeAttack {
	public override string stateType { get { return State.ComboFoeAttack; } }
	public FoeSkillAttackConfig skillConfig { get; private set; }
	public WarningFoe warningEnemy { get; private set; }
	private int _holdIndex = 0;

    public ComboFoeAttackStatus _skillStatus;

	public ComboFoeAttackStatus skillStatus
	{
		get { return this._skillStatus; }
		set
		{
			if (this._skillStatus == value) { return; }
			this._skillStatus = value;
			
			if (this._skillStatus == ComboFoeAttackStatus.Attack)
			{
				this.warningEnemy.deleteWarning();
			}
			else if (this._skillStatus == ComboFoeAttackStatus.Over)
			{
				// All hold times used ends the attack; e.g. holdTime [1, 0.5] gives run, 1s hold,
				// turn, run, 0.5s hold, then Over.
				if (this._holdIndex >= this.skillConfig.holdTime.Count)
				{
					this.status = FoeAttackStatus.Over;
					return;
				}
				// Negating the current scaleX flips the facing, so each repeat runs back the other
				// way.
				this.enemy.enemyNode.SetDirection(-this.enemy.node.scaleX);
				this.status = FoeAttackStatus.Anime;
			}
		}
	}

	public override void Init(StateMachine machine)
	{
		base.Init(machine);
		this.warningEnemy = this.enemy as WarningFoe;
	}

	public override void DidEnter(State previousState)
	{
		base.DidEnter(previousState);
		this.checkResetDirection = false;
		// Restarting the index makes every entry begin at the first hold time.
		this._holdIndex = 0;
	}

	protected override void runAtkAction()
	{
		if(this.skillConfig.warningTime > 0)
		{
			// Length covers the move distance plus the hit range; e.g. speed 300, moveTime 0.5 and
			// damageRange 50 give 200.
			this.warningEnemy.createWarning(this.skillConfig.warningTime, (this.skillConfig.speed * this.skillConfig.moveTime) + this.enemyData.atkSkillObj.damageRange);
			// Anchors the warning at its left edge when direction is positive and at its right
			// edge otherwise.
			this.warningEnemy.effectNode.SetPivot(this.warningEnemy.direction > 0 ? 0.0f : 1.0f, 1.0f, true);
		}
		base.runAtkAction();
	}

	public override void Update(float dt)
	{
		base.Update(dt);
		if (this.status == FoeAttackStatus.Hold)
		{
			this._currentDelay += dt;
			if(this._currentDelay >= this._delay)
			{
				// Since the status goes to Attack and Hold between holds, this Over always counts
				// as a change.
				this.skillStatus = ComboFoeAttackStatus.Over;
			}
		}
	}

	public override void WillExit(State nextState, bool disposed)
	{
		this.skillStatus = ComboFoeAttackStatus.None;
		base.WillExit(nextState, disposed);
	}

	public override void LoadConfig()
	{
		base.LoadConfig();
		this.skillConfig = (FoeSkillAttackConfig)this.config;
	}

	public override void UnloadConfig()
	{
		base.UnloadConfig();
		this.skillConfig = null;
	}

	public override void eventAtkTrigger()
	{
		this.triggerAttack();
	}

	public override void atkMoveStart()
    {
        base.atkMoveStart();

        enemy.enemyData.addCooldownIndex();
        this.skillStatus = ComboFoeAttackStatus.Attack;
	}

	public override void atkMoveStop()
	{
		base.atkMoveStop();
		this.skillStatus = ComboFoeAttackStatus.Hold;
	}

	protected override void runHoldAction()
	{
		this.enemy.enemyNode.sa.setAnimation("yun", true);
		// The wrap to 0 only matters if hold runs again after the index reached the end.
		if (this._holdIndex >= this.skillConfig.holdTime.Count)
		{
			this._holdIndex = 0;
		}
		this._delay = this.skillConfig.holdTime[this._holdIndex];
		this._holdIndex++;
	}
}
