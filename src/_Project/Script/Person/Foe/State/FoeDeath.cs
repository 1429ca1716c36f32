/*
 * Death state. On entry it notifies the main node, removes skills tagged Freeze, BookDot, Dot or
 * Rage, and can heal the hero. It then either shakes and plays the death clip, waiting for its
 * length, or jumps straight to Over when the enemy died from the hit-fly state. Over marks the
 * unit with deleteDirty. The only state allowed to follow is the enemy's prepare state.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public enum FoeDeathStatus
{
    None,
    Anime,
    Over
}

public class FoeDeath: FoeState{
	//===需要初始化===
    public static HashSet<string> DidEnterRemoveTags = new System.Collections.Generic.HashSet<string>()
    {
        "Freeze",
        "BookDot",
        "Dot",
        "Rage"
    };

	/// <summary>
	/// Time spent in the current status, zeroed by the status setter.
	/// </summary>
	public float _currentDelay;
	/// <summary>
	/// Length of the death clip.
	/// </summary>
	public float _delay;

	//===需要释放===
	//===需要释放===(多个状态共用数据需要手动释放)
    //===不需要释放===
    public override string stateType{
        get{
            return State.FoeDeath;
        }
    }

	/// <summary>
	/// This state names no automatic follow-up.
	/// </summary>
	public override string nextStateType {
		get {
			return string.Empty;
		}
	}

    private FoeDeathStatus _status;

    public FoeDeathStatus status{
        get{
            return _status;
        }
        set{
            if(_status == value){
                return;
            }
            _currentDelay = 0;
            _status = value;
            if(_status == FoeDeathStatus.Anime){
                mainNode.runShakeAnimation();
                runDeathAction();
            }else if(_status == FoeDeathStatus.Over){
                runOverAction();
            }
        }
    }

	public override void Init (StateMachine machine) {
        base.Init (machine);
	}

	public override bool IsValidNextState (State nextState) {
		// Death can only be left for the enemy's prepare state.
		return nextState != null &&
            nextState.stateType == enemyData.prepareStateType;
	}

	public override void DidEnter (State previousState) {
		base.DidEnter (previousState);

        mainNode.enemyDeath(enemy);
        enemy.removeSkillsByTags(DidEnterRemoveTags); 

        var deathConfig = enemyData.deathConfig;
        // The hero is healed by heathRate times its base health; with a base health of 1000 and a
        // rate of 0.05, that is 50. A zero rate skips the heal.
        if(!FloatConvert.isZero(deathConfig.heathRate)){
            var heroConfig = hero.heroData;
            hero.changeHealth(enemy, heroConfig.baseHealth * deathConfig.heathRate);
        }
        // Enemies arriving from hit-fly skip the shake and death clip and go directly to Over.
        if(previousState.stateType == HitFly){
            status = FoeDeathStatus.Over;
        }else{
            status = FoeDeathStatus.Anime;
        }
	}

	public override void Update (float dt) {
		if(status == FoeDeathStatus.Anime){
            _currentDelay += dt;
            if(_currentDelay >= _delay){
                status = FoeDeathStatus.Over;
            }
        }
	}

	public override void WillExit (State nextState, bool disposed) {
        // None has no branch in the setter, so exiting runs no action.
        status = FoeDeathStatus.None;
		base.WillExit (nextState, disposed);
	}
   
    public virtual void runDeathAction(){
        _delay = enemy.enemyNode.sa.setAnimation(enemy.deadAnime, false);
    }

    public virtual void runOverAction(){
        unit.deleteDirty();
    }
}
