/*
 * Makes the enemy walk backwards for a configured time, then sends it to EnemyHidden when it has a
 * hidden config or EnemyHold otherwise. Entering reads the move speed and sets Anime, which loops
 * "walk" and loads escapeTime as the delay; Update moves the enemy and counts time until Over
 * fires. Only hidden, hold or death are accepted next.
 */
using UnityEngine;

public enum EscapeEnemyAttackStatus
{
    None,
    Anime,
    Over
}

public class EscapeEnemyAttack : EnemyState {
	public override string stateType { get { return State.EscapeEnemyAttack; } }
    public float moveSpeed { get; private set; }

    public float _currentDelay = 0f;
    public float _delay = 0f;

    private EscapeEnemyAttackStatus _status;
    public EscapeEnemyAttackStatus status
    {
        get { return this._status; }
        set
        {
            if (this._status == value) { return; }
            this._currentDelay = 0.0f;

            this._status = value;
            if (this._status == EscapeEnemyAttackStatus.Anime)
            {
                this.runAnimeAction();
            }
            else if (this._status == EscapeEnemyAttackStatus.Over)
            {
                this.runOverAction();
                
            }
        }
    }

    private void runAnimeAction()
    {
        this.enemy.enemyNode.sa.setAnimation("walk", true);
        this._delay = this.enemy.enemyData.config.escapeConfig.escapeTime;
        // A non-positive escapeTime turns into float.MaxValue, so the walk never times out and
        // only another transition ends it.
        if (this._delay <= 0)
        {
            this._delay = float.MaxValue;
        }
    }

    private void runOverAction()
    {
        if(this.enemy.enemyData.config.hiddenConfig != null)
        {
            this.machine.TryEnter(State.EnemyHidden);
        }
        else
        {
            this.machine.TryEnter(State.EnemyHold);
        }
    }

	public override void DidEnter(State previousState)
	{
		base.DidEnter(previousState);
        this.moveSpeed = this.enemy.enemyData.config.moveSpeed;
        this.status = EscapeEnemyAttackStatus.Anime;
    }

    public override bool IsValidNextState(State nextState)
	{
		return nextState != null && 
            (nextState.stateType == State.EnemyHidden || nextState.stateType == State.EnemyHold || nextState.stateType == enemy.deathStateType);
	}

	public override void Update(float dt)
	{
        if (this.status == EscapeEnemyAttackStatus.Anime)
        {
            this._currentDelay += dt;

            // Subtracting moves against the facing given by scale.x; e.g. scale.x 1, speed 200, dt
            // 0.02 moves x by -4.
            float x = this.enemy.node.x - (this.enemy.node.scale.x * this.moveSpeed * dt);
            this.enemy.node.x = x;
            
            if (this._currentDelay >= this._delay)
            {
                this.status = EscapeEnemyAttackStatus.Over;
            }
        }
	}

	public override void WillExit(State nextState, bool disposed)
    {
        // Resetting to None lets the next entry's Anime count as a change and restart the timer.
        this.status = EscapeEnemyAttackStatus.None;
		base.WillExit(nextState, disposed);
	}
}
