/*
 * Movement that first runs away after a hit. When entered from the hurt state, it walks against
 * its facing at the escape config's speed for escapeTime, then hands control to the base move's
 * Prepare status; other entries start the base prepare straight away. Escape timing uses the delay
 * fields from the base class, and attack checks are switched off for this state.
 */
using UnityEngine;

public enum EscapeFoeMoveStatus
{
    None,
    Anime,
    Over
}

public class EscapeFoeMove : FoeMove
{
    public override string stateType { get { return State.EscapeFoeMove; } }

    private EscapeFoeMoveStatus _escapeStatus;

    public EscapeFoeMoveStatus escapeStatus
    {
        get { return this._escapeStatus; }
        set
        {
            if (this._escapeStatus == value) { return; }

            // Every real change restarts the shared timer, so the base move starts Prepare from
            // zero too.
            this._currentDelay = 0f;

            this._escapeStatus = value;
            if (this._escapeStatus == EscapeFoeMoveStatus.Anime)
            {
                this.runEscapeAnimeAction();
            }
            else if (this._escapeStatus == EscapeFoeMoveStatus.Over)
            {
                this.runEscapeOverAction();
            }
        }
    }

    public FoeEscapeMoveConfig moveConfig { get; private set; }

    private void runEscapeAnimeAction()
    {
        this.enemy.enemyNode.sa.setAnimation("walk", true);
        this._delay = this.moveConfig.escapeTime;
        if (this._delay <= 0)
        {
            // A non-positive escapeTime means the escape only ends through another transition.
            this._delay = float.MaxValue;
        }
    }

    private void runEscapeOverAction()
    {
        // Clearing the escape first stops Update's movement branch before the base move takes
        // over.
        this.escapeStatus = EscapeFoeMoveStatus.None;
        this.status = FoeMoveStatus.Prepare;
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);
    }

    public override void enterPrepareAction(State previousState)
    {
        // Only entries from the hurt state run away first; others begin the normal prepare.
        if (previousState != null && previousState.stateType == this.enemyData.hurtStateType)
        {
            escapeStatus = EscapeFoeMoveStatus.Anime;
            return;
        }

        base.enterPrepareAction(previousState);
    }

    public override bool IsValidNextState(State nextState)
    {
        // While preparing, only death may interrupt; otherwise hurt is allowed as well, which can
        // cause a new escape.
        if(this.status == FoeMoveStatus.Prepare) {
            return nextState != null && nextState.stateType == this.enemyData.deathStateType;
        } else {
            return nextState != null && (nextState.stateType == this.enemyData.deathStateType || nextState.stateType == this.enemyData.hurtStateType);
        }
    }

    public override void Update(float dt)
    {
        base.Update(dt);
        if (this.escapeStatus == EscapeFoeMoveStatus.Anime)
        {
            this._currentDelay += dt;

            // Subtracting moves against the facing; e.g. scale.x -1, speed 150, dt 0.02 moves x by
            // +3.
            float x = this.enemy.node.x - (this.enemy.node.scale.x * this.moveConfig.speed * dt);
            this.enemy.node.x = x;

            if (this._currentDelay >= this._delay)
            {
                this.escapeStatus = EscapeFoeMoveStatus.Over;
            }
        }
    }

    /// <summary>
    /// Left empty, so this state never checks whether it should attack.
    /// </summary>
    public override void updateCheckAttackAction(float dt)
    { }

    public override void WillExit(State nextState, bool disposed)
    {
        // Resetting to None lets the next escape count as a change and restart the timer.
        this.escapeStatus = EscapeFoeMoveStatus.None;
        base.WillExit(nextState, disposed);
    }

    public override void LoadConfig()
    {
        base.LoadConfig();
        // The cast assumes the enemy's move config is a FoeEscapeMoveConfig.
        this.moveConfig = (FoeEscapeMoveConfig)this.enemyData.moveConfig;
    }

    public override void UnloadConfig()
    {
        base.UnloadConfig();
        this.moveConfig = null;
    }
}
