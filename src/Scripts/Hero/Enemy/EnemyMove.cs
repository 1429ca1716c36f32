/*
 * Moves the enemy toward its target each frame and hands off to EnemyHold once it is within the
 * configured gap. On entry it reads the move speed from config, turns toward the hero and loops
 * the walk animation. While a target is set, this state listens to that target's death event, so a
 * death clears the target and requests EnemyHold.
 */
using UnityEngine;
using GameLib.NotificationCenter;

public class EnemyMove : EnemyState {
	public override string stateType { get { return State.EnemyMove; } }

	public float moveSpeed { get; private set; }

	public bool postNotification { get; private set; }

	public override void DidEnter(State previousState)
    {
		base.DidEnter(previousState);
		moveSpeed = this.enemy.enemyData.config.moveSpeed;

        // Cleared on every entry, so the guide notification can be posted at most once per visit
        // to this state.
        this.postNotification = false;
        this.resetDirection();

        enemy.enemyNode.sa.setAnimation(enemy.walkAnime, true);
    }

    public override bool IsValidNextState(State nextState) {
		return true;
	}

	public override void Update(float dt)
    {
		if (this.target == null) { return; }

		if (this.enemy.nearbyTarget(this.target, this.enemy.enemyData.moveGap))
        {
			this.machine.TryEnter(State.EnemyHold);
		}
        else
        {
            // Posts once per entry, the first frame the enemy is within 550 units of the hero
            // horizontally.
            if (!this.postNotification && Mathf.Abs(enemy.node.x - hero.node.x) <= 550.0f) {
                NotificationCenter.Default.Post("GuideEnemyNearHeroNotification");
                this.postNotification = true;
            }

            // The sign of scale.x is the facing, so the step goes the way the enemy faces; e.g.
            // scale.x -1, moveSpeed 200, dt 0.02 moves x by -4.
            float x = this.enemy.node.x + (this.enemy.node.scale.x * this.moveSpeed * dt);
            this.enemy.node.x = x;
            this.enemy.node.x = this.enemy.getTargetX(this.target);
            this.enemy.updateMoveDelay(dt);
        }
	}

	public override void WillExit(State nextState, bool disposed)
    {
		base.WillExit(nextState, disposed);
	}

    protected override void beforeClearTarget()
    {
        base.beforeClearTarget();
        this.target.unitData.unitDeadEvent -= this.onUnitChanged;
    }

    protected override void afterSetTarget()
    {
        base.afterSetTarget();
        // Removing before adding keeps one subscription even if the same handler was already
        // attached.
        this.target.unitData.unitDeadEvent -= this.onUnitChanged;
        this.target.unitData.unitDeadEvent += this.onUnitChanged;
    }

    private void onUnitChanged()
    {
        // Assigning null runs beforeClearTarget through the setter, which unsubscribes from this
        // target before the hold is requested.
        this.target = null;
        this.machine.TryEnter(State.EnemyHold);
    }
}
