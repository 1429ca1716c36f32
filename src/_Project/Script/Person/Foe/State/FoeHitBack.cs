/*
 * Knockback state. Prepare plays the hit-back clip, and Anime waits for whatever remains of the
 * negative config's effectTime. Over then ends the state. In parallel, the Spine events
 * hitback.move.start and hitback.move.stop switch a slide that pushes the enemy backward at the
 * config's speed.
 */
using FairyGUI;
using Spine;
using UnityEngine;

public enum FoeHitBackStatus
{
    None,
    Prepare,
    Anime,
    Over
}

public enum FoeHitBackMoveStatus
{
    None,
    Start,
    Stop
}

public class FoeHitBack: FoeNegative{
	//===需要初始化===
    public float _currentDelay;
    /// <summary>
    /// Duration of the current status.
    /// </summary>
    public float _delay;
    /// <summary>
    /// Time spent in the current move phase.
    /// </summary>
    public float _currentMoveDelay;

	//===需要释放===
    private FoeHitBackStatus _status;
    private FoeHitBackMoveStatus _moveStatus;

	//===需要释放===(多个状态共用数据需要手动释放)
    //===不需要释放===
    public override string stateType{
        get{
            return State.FoeHitBack;
        }
    }

    public FoeHitBackStatus status{
        get{
            return _status;
        }
        set{
            if(_status == value){
                return;
            }
            _currentDelay = 0;
            _status = value;
            if(_status == FoeHitBackStatus.Prepare)
            {
                _delay = enemy.enemyNode.sa.setAnimation(enemy.getHitbackAnime, false);
            }else if(_status == FoeHitBackStatus.Anime)
            {
                // Waits out the rest of effectTime after the clip; an effectTime of 1.0 with a 0.4
                // s clip gives 0.6, and a clip longer than effectTime gives 0.
                _delay = Mathf.Max(0, enemy.negativeConfig.effectTime - _delay);
            }else if(_status == FoeHitBackStatus.Over)
            {
                stateOver();
            }
        }
    }

    public FoeHitBackMoveStatus moveStatus{
        get{
            return _moveStatus;
        }
        set{
            if(_moveStatus == value){
                return;
            }
            _currentMoveDelay = 0;
            _moveStatus = value;
        }
    }


	public override void DidEnter (State previousState) {
		base.DidEnter (previousState);

        // Removed again in WillExit.
        enemy.enemyNode.sa.AnimationState.Event += this.AnimationEvent;

        status = FoeHitBackStatus.Prepare;
	}

	public override bool IsValidNextState (State nextState) {
		// Any state except hurt may interrupt the knockback.
		return nextState != null &&
            nextState.stateType != enemyData.hurtStateType;
	}

	public override void Update (float dt) {
		if (status == FoeHitBackStatus.Prepare)
		{
		    _currentDelay += dt;
		    if (_currentDelay >= _delay)
		    {
		        status = FoeHitBackStatus.Anime;
		    }
		}else if (status == FoeHitBackStatus.Anime)
		{
		    _currentDelay += dt;
		    if (_currentDelay >= _delay)
		    {
		        status = FoeHitBackStatus.Over;
		    }
		}

            // The slide goes against the facing direction and continues until the stop event or
            // exit, whatever the status.
            if(_moveStatus == FoeHitBackMoveStatus.Start)
            {
                _currentMoveDelay += dt;
                    enemy.node.x -= enemy.node.scale.x * enemy.negativeConfig.speed * dt;
            }
	}

	public override void WillExit (State nextState, bool disposed) {
        status = FoeHitBackStatus.None;
        moveStatus = FoeHitBackMoveStatus.None;
        enemy.enemyNode.sa.AnimationState.Event -= this.AnimationEvent;
		base.WillExit (nextState, disposed);
	}

    protected virtual void AnimationEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if(e.Data.Name == "hitback.move.start"){
            moveStatus = FoeHitBackMoveStatus.Start;
        }else if(e.Data.Name == "hitback.move.stop"){
            moveStatus = FoeHitBackMoveStatus.Stop;
        }
    }
}
