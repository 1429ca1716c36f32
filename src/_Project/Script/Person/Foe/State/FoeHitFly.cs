/*
 * Hit-fly state. FlyPrepare hides the enemy's UI, runs the shake animation and plays hitfly1, and
 * FlyAnime waits for the rest of effectTime. FlyOver shows the UI again. An active enemy then
 * plays the recovery clip in FlyOverPrepare before FlyOverOver ends the state; an inactive one
 * ends at once. While the Spine hitfly.move.start and hitfly.move.stop events allow it, the enemy
 * slides backward at the negative config's speed.
 */
using FairyGUI;
using Spine;
using UnityEngine;

public enum FoeHitFlyStatus
{
    None,
    FlyPrepare,
    FlyAnime,
    FlyOver,
    FlyOverPrepare,
    FlyOverOver
}

public enum FoeHitFlyMoveStatus
{
    None,
    Start,
    Stop
}

public class FoeHitFly: FoeNegative{
	//===需要初始化===
    public float _currentDelay;
    /// <summary>
    /// Duration of the current timed status.
    /// </summary>
    public float _delay;
    /// <summary>
    /// Time spent in the current move phase.
    /// </summary>
    public float _currentMoveDelay;

	//===需要释放===
    private FoeHitFlyStatus _status;
    private FoeHitFlyMoveStatus _moveStatus;

	//===需要释放===(多个状态共用数据需要手动释放)
    //===不需要释放===
    public override string stateType{
        get{
            return State.FoeHitFly;
        }
    }

    public FoeHitFlyStatus status{
        get{
            return _status;
        }
        set{
            if(_status == value){
                return;
            }
            _currentDelay = 0;
            _status = value;
            if(_status == FoeHitFlyStatus.FlyPrepare){
                uiStatus = FoeUIStatus.Hide;
                mainNode.runShakeAnimation();
                _delay = enemy.enemyNode.sa.setAnimation("hitfly1", false);
            }else if(_status == FoeHitFlyStatus.FlyAnime){
                // Waits out the rest of effectTime after hitfly1, never less than zero.
                _delay = Mathf.Max(0, enemy.negativeConfig.effectTime - _delay);
            }else if(_status == FoeHitFlyStatus.FlyOver){
                uiStatus = FoeUIStatus.Show;
                // Inactive enemies skip the recovery clip and leave the state right away.
                if(enemy.active){
                    status = FoeHitFlyStatus.FlyOverPrepare;
                }else{
                    stateOver();
                }
            }else if(_status == FoeHitFlyStatus.FlyOverPrepare){
                _delay = enemy.enemyNode.sa.setAnimation(enemy.getHitflyOverAnime, false);
            }else if(_status == FoeHitFlyStatus.FlyOverOver){
                stateOver();
            }
        }
    }

    public FoeHitFlyMoveStatus moveStatus{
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

        status = FoeHitFlyStatus.FlyPrepare;
	}

	public override bool IsValidNextState (State nextState) {
		// Any state except hurt may interrupt the flight.
		return nextState != null &&
            nextState.stateType != enemyData.hurtStateType;
	}

	public override void Update (float dt) {
		if(status == FoeHitFlyStatus.FlyPrepare)
        {
            _currentDelay += dt;
            if(_currentDelay >= _delay){
                status = FoeHitFlyStatus.FlyAnime;
            }
        }else if(status == FoeHitFlyStatus.FlyAnime)
        {
            _currentDelay += dt;
            if(_currentDelay >= _delay){
                status = FoeHitFlyStatus.FlyOver;
            }
        }else if(status == FoeHitFlyStatus.FlyOverPrepare){
            _currentDelay += dt;
            if(_currentDelay >= _delay){
                status = FoeHitFlyStatus.FlyOverOver;
            }
        }

        if(_moveStatus == FoeHitFlyMoveStatus.Start)
        {
            _currentMoveDelay += dt;
            // Slides against the facing direction for as long as the start event is in effect,
            // across every status.
            enemy.node.x -= enemy.node.scale.x * enemy.negativeConfig.speed * dt;
        }
	}

	public override void WillExit (State nextState, bool disposed) {
        enemy.enemyNode.sa.AnimationState.Event -= this.AnimationEvent;

        // The UI is shown again even if the state is left mid-flight, undoing the Hide set in
        // FlyPrepare.
        uiStatus = FoeUIStatus.Show;
        status = FoeHitFlyStatus.None;
        moveStatus = FoeHitFlyMoveStatus.None;

		base.WillExit (nextState, disposed);
	}

    protected virtual void AnimationEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if(e.Data.Name == "hitfly.move.start"){
            moveStatus = FoeHitFlyMoveStatus.Start;
        }else if(e.Data.Name == "hitfly.move.stop"){
            moveStatus = FoeHitFlyMoveStatus.Stop;
        }
    }
}
