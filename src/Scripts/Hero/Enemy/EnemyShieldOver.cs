/// <summary>
/// Plays the shield-break animation, then hands the enemy to its attack state. Entering sets the
/// status to Stay, which plays "broken" once and stores its length as the delay; Update adds frame
/// time until that delay is reached and sets Over, which asks the machine for
/// enemy.attackStateType. Only death or EnemyAttack is accepted next. WillExit resets to None
/// first, so Stay counts as a change on the next entry.
/// </summary>
public enum EnemyShieldOverStatus
{
    None,
    Stay,
    Over
}

public class EnemyShieldOver : EnemyState {
	public override string stateType { get { return State.EnemyShieldOver; } }

    private float _currentDelay;
    private float _delay;

    private EnemyShieldOverStatus _status;
    public EnemyShieldOverStatus status {
        get { return this._status; }
        set {
            if (this._status == value) { return; }
            this._status = value;

            this._currentDelay = 0f;
            if(this._status == EnemyShieldOverStatus.Stay) {
                this._delay = this.enemy.enemyNode.sa.setAnimation("broken", false);
            } else if(this._status == EnemyShieldOverStatus.Over) {
                this.enemy.stateMachine.TryEnter(this.enemy.attackStateType);
            }
        }
    }

	public override void DidEnter(State previousState){
		base.DidEnter(previousState);
        this.status = EnemyShieldOverStatus.Stay;
	}

	public override bool IsValidNextState(State nextState){
		return nextState != null && 
            (nextState.stateType == enemy.deathStateType || nextState.stateType == State.EnemyAttack); 
	}

    public override void Update(float dt) {
        if(this.status == EnemyShieldOverStatus.Stay) {
            this._currentDelay += dt;
            if(this._currentDelay >= this._delay) { this.status = EnemyShieldOverStatus.Over; }
        }
    }

    public override void WillExit(State nextState, bool disposed) {
        this.status = EnemyShieldOverStatus.None;
        base.WillExit(nextState, disposed);
    }
}
