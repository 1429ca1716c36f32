/*
 * Runs a charge in fixed phases: Prepare loops "hold" for at least dashTime while tracking the
 * target's x, Anime1 plays "atk1", Warning waits warningTime, and Anime2 plays "atk2" while moving
 * toward the stored x; Over ends the attack. runAtkAction starts the chain and WillExit resets it
 * to None, so each entry can start it again.
 */
using UnityEngine;
using FairyGUI;

public enum DashFoeAttackStatus
{
    None,
    Prepare,
    Warning,
    Anime1,
    Anime2,
    Over
}

public class DashFoeAttack : FoeAttack {
	public override string stateType { get { return State.DashFoeAttack; } }

	private float _dashDelay;
	private float _currentDashDelay;
    public float _targetX;

	public DashFoeAttackStatus _dashStatus;

	public DashFoeAttackStatus dashStatus
	{
		get { return this._dashStatus; }
		set
		{
			if (this._dashStatus == value) { return; }

			this._currentDashDelay = 0f;

			this._dashStatus = value;
			if (this._dashStatus == DashFoeAttackStatus.Prepare)
            {
				this._targetX = attackTarget.node.x;
				this._dashDelay = this.enemy.enemyNode.sa.setAnimation("hold", true);
				// The wait is the longer of the configured dash time and one play of the hold
				// animation.
				this._dashDelay = Mathf.Max(this.meleeConfig.dashTime, this._dashDelay);
			} else if(this._dashStatus == DashFoeAttackStatus.Anime1) {
				this._dashDelay = this.enemy.enemyNode.sa.setAnimation("atk1", false);
			} else if(this._dashStatus == DashFoeAttackStatus.Warning) {
				this._dashDelay = this.meleeConfig.warningTime;
			} else if(this._dashStatus == DashFoeAttackStatus.Anime2) {
				this._dashDelay = this.enemy.enemyNode.sa.setAnimation("atk2", false);
			} else if(this._dashStatus == DashFoeAttackStatus.Over) {
				this.status = FoeAttackStatus.Over;
            }
        }
	}
    
    public override void DidEnter(State previousState){
		base.DidEnter(previousState);
	}

    public override void Update(float dt)
    {
		base.Update(dt);
        if(dashStatus == DashFoeAttackStatus.Prepare)
        {
            this._currentDashDelay += dt;
            // The goal follows the target only during Prepare; after that the dash aims at where
            // the target last was.
            this._targetX = attackTarget.node.x;
            if(this._currentDashDelay >= this._dashDelay)
            {
                this.dashStatus = DashFoeAttackStatus.Anime1;
				// Returning after a phase change makes the new phase start counting on the next
				// frame.
				return;
			}
        }
        else if(dashStatus == DashFoeAttackStatus.Anime1)
        {
            this._currentDashDelay += dt;
            if(this._currentDashDelay >= this._dashDelay)
            {
                this.dashStatus = DashFoeAttackStatus.Warning;
				return;
			}
        } 
        else if(dashStatus == DashFoeAttackStatus.Warning)
        {
            this._currentDashDelay += dt;
            if(this._currentDashDelay >= this._dashDelay)
            {
                this.dashStatus = DashFoeAttackStatus.Anime2;
				return;
			}
        } 
        else if(dashStatus == DashFoeAttackStatus.Anime2)
        {
            this._currentDashDelay += dt;
            this.updatePosition(dt);
            if(this._currentDashDelay >= this._dashDelay)
            {
                this.dashStatus = DashFoeAttackStatus.Over;
            }
        }
    }

	public override void WillExit(State nextState, bool disposed)
    {
        this.dashStatus = DashFoeAttackStatus.None;
		base.WillExit(nextState, disposed);
	}

    protected void updatePosition(float dt)
    {
		float x = this.enemy.node.x + (this.enemy.node.scale.x * this.meleeConfig.dashSpeed * dt);
        // The step is clamped so the dash stops at the stored x; e.g. x 100, scale 1, speed 800,
        // dt 0.1 gives 180, cut to a goal of 150.
        if(this.enemy.node.scale.x > 0)
        {
            x = Mathf.Min(x, this._targetX);
        } else {
            x = Mathf.Max(x, this._targetX);
        }
        this.enemy.node.x = x;
    }

    protected override void runAtkAction()
    {
        this.dashStatus = DashFoeAttackStatus.Prepare;
    }

	/// <summary>
	/// Empty on purpose, so no hold animation or delay runs for this attack.
	/// </summary>
	protected override void runHoldAction()
	{
	}
}
