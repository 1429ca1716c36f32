/*
 * Runs a stun as a timed status sequence: Prepare plays the hurt animation once, Anime loops the
 * stun animation for the rest of the effect time, and Over leaves to death if the enemy is no
 * longer active or to EnemyHold otherwise. Update advances only the two timed phases.
 */
using UnityEngine;

public enum EnemyStunStatus
{
    None,
    Prepare,
    Anime,
    Over
}

public class EnemyStun : EnemyState {
	public override string stateType { get { return State.EnemyStun; } }

    public float _currentDelay = 0f;
    public float _delay = 0f;

    private EnemyStunStatus _status;
    public EnemyStunStatus status
    {
        get { return this._status; }
        set
        {
            if (this._status == value) { return; }
            // The timer restarts on every real status change, and any overshoot from the previous
            // phase is dropped.
            this._currentDelay = 0.0f;

            this._status = value;
            if(this._status == EnemyStunStatus.Prepare)
            {
                this._delay = this.enemy.enemyNode.sa.setAnimation(this.enemy.hurtAnime, false);
            }
            else if (this._status == EnemyStunStatus.Anime)
            {
                this.enemy.enemyNode.sa.setAnimation(this.enemy.stunAnime, true);
                // _delay still holds the hurt animation length here, so the stun loop only fills
                // what remains; e.g. effectTime 3 and a 0.8 hurt animation give 2.2 more seconds,
                // or 0 if the hurt animation is longer.
                this._delay = Mathf.Max(0, this.enemy.negativeConfig.effectTime - this._delay);
            }
            else if(this._status == EnemyStunStatus.Over)
            {
                if(!this.enemy.active) {
                    this.machine.TryEnter(this.enemy.deathStateType);
                } else {
                    this.machine.TryEnter(State.EnemyHold);
                }
            }
        }
    }

    public override void DidEnter(State previousState)
	{
		base.DidEnter(previousState);
        this.status = EnemyStunStatus.Prepare;
	}

	public override bool IsValidNextState(State nextState) {
		// Every state except EnemyHurt may interrupt the stun.
		return nextState != null && nextState.stateType != State.EnemyHurt;
	}

	public override void Update(float dt)
    {
        if (this.status == EnemyStunStatus.Prepare)
        {
            this._currentDelay += dt;
            if(this._currentDelay >= this._delay)
            {
                this.status = EnemyStunStatus.Anime;
            }
        }
        else if (this.status == EnemyStunStatus.Anime)
        {
            this._currentDelay += dt;
            if(this._currentDelay >= this._delay)
            {
                this.status = EnemyStunStatus.Over;
            }
        }
	}

	public override void WillExit(State nextState, bool disposed)
    {
        // Resetting to None, which has no side effects, lets the next entry's Prepare register as
        // a change.
        this.status = EnemyStunStatus.None;
		base.WillExit(nextState, disposed);
	}
}
