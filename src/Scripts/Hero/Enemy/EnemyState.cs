/*
 * Shared base for enemy states. Init caches the owning Enemy and the hero; the target setter wraps
 * each change in the beforeClearTarget and afterSetTarget hooks that subclasses use to attach and
 * detach listeners, and WillExit passes the target on to the next state.
 */
using FairyGUI;

public abstract class EnemyState : State {
	protected HealthUnit _target;
	public HealthUnit target
    {
        get { return _target; }
        set
        {
            // Assigning the same target is a no-op, so the hooks never run twice for one target.
            if(this._target == value) { return; }
            if(this._target != null)
            {
                // Runs while _target still holds the old target, so overrides can unsubscribe from
                // it.
                beforeClearTarget();
                this._target = null; 
            }

            this._target = value;
            if(this._target != null) { afterSetTarget(); }
        }
    }

    public Enemy enemy { get; protected set; }
    public Hero hero { get; protected set; }
	
	public override void Init(StateMachine machine)
    {
		base.Init(machine);
		this.enemy = this.unit as Enemy;
		this.hero = this.unitMgr.hero;
    }

    public override void DidEnter(State previousState)
    {
        
    }

    public override void WillExit(State nextState, bool disposed)
    {
        EnemyState state = nextState as EnemyState;
        // The handoff must come before clearing: the next state subscribes to the target first,
        // then this state's clear unsubscribes its own listener. A next state that is not an
        // EnemyState gets no target.
        if(state != null) { state.target = this.target; }
        this.target = null;
    }

    protected virtual void beforeClearTarget()
    {
    }

    protected virtual void afterSetTarget()
    {

    }

    protected virtual void resetDirection()
    {
        // Faces the hero: -1 when the enemy is to the hero's right, 1 otherwise.
        float direction = this.enemy.enemyNode.x > this.hero.heroNode.x ? -1f : 1f;
        this.enemy.enemyNode.SetDirection(direction);
    }

    // Spine动画要求的从屏幕外走入指定的距离
    protected virtual void resetStartPoint()
    {
        this.enemy.enemyNode.SetDirection(this.enemy.enemyData.scale);
        // Coordinates are converted by subtracting the layer's x; e.g. facing left with a layer
        // 1000 wide at x 0, x becomes 1100.
        this.enemy.node.x = (this.enemy.isFaceRight ? -100f : this.mainNode.enemyLayer.width + 100f) - this.mainNode.enemyLayer.x;
    }
}
