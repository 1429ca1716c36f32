/*
 * Move state that lets an enemy vanish and reappear at a configured distance from its target. Once
 * canHide holds, the hide cycle runs: Prepare plays jump1 and marks the enemy hidden, and Anime
 * keeps it invisible for the rest of hiddenTime. WarningFoe enemies then reposition, show a
 * warning and wait for it to finish, while other enemies skip that step. Appear plays jump2, and
 * Over hands control back to the base move. Animation events apply area damage and reveal the
 * enemy.
 */
using System;
using UnityEngine;

public enum FoeHiddenMoveStatus
{
    None,
    Prepare,
    Anime,
    Warning,
    Appear,
    Over
}

public class FoeHiddenMove: FoeMove{
	//===需要初始化===
    public float _currentHideDelay;
    /// <summary>
    /// Duration of the current hide phase.
    /// </summary>
    public float _hideDelay;
    /// <summary>
    /// Total hide duration copied from config when Prepare starts.
    /// </summary>
    public float _hiddenTime;

	//===需要释放===
    private FoeHiddenMoveStatus _hideStatus;

	//===需要释放===(多个状态共用数据需要手动释放)
    //===不需要释放===
    public override string stateType{
        get{
            return State.FoeHiddenMove;
        }
    }
    public FoeHiddenMoveConfig moveConfig{
        get;
        private set;
    }
    public WarningFoe warningFoe{
        get;
        private set;
    }

    //能否进行隐身
    public bool canHide{
        get{
            // With showTime 5, hiding is allowed once enemy.showTime reaches 5; a showTime of zero
            // or less disables hiding.
            return moveConfig.showTime > 0 && enemy.showTime >= moveConfig.showTime;
        }
    }

    public FoeHiddenMoveStatus hideStatus{
        get{
            return _hideStatus;
        }
        set{
            if(_hideStatus == value){
                return;
            }
            _hideStatus = value;
            _currentHideDelay = 0;
            if(_hideStatus == FoeHiddenMoveStatus.Prepare){
                // Marks the enemy hidden and counts it without hiding the node; the node stays
                // visible until Anime so that jump1 can play.
                enemy.isHidden = true;
                enemy.hideUICount++;
                _hiddenTime = moveConfig.hiddenTime;
                _hideDelay = enemy.enemyNode.sa.setAnimation("jump1", false);
            }else if(_hideStatus == FoeHiddenMoveStatus.Anime){
                enemy.enemyNode.visible = false;
                // The time already spent on jump1 is subtracted, so a hiddenTime of 3 with a 0.8 s
                // jump1 leaves 2.2 s fully invisible.
                _hideDelay = _hiddenTime - _hideDelay;
            }else if(_hideStatus == FoeHiddenMoveStatus.Warning){
                // hideFoe only acts if isHidden is still false, which happens when Warning is
                // entered directly from enterPrepareAction.
                hideFoe();
                resetFoePos();
                warningFoe.createWarning(moveConfig.warningTime, moveConfig.damageWidth);
            }else if(_hideStatus == FoeHiddenMoveStatus.Appear){
                _hideDelay = enemy.enemyNode.sa.setAnimation("jump2", false);
                if(warningFoe == null){
                    showFoe();
                    resetFoePos();
                }else{
                    // Warning foes were already placed during Warning, so here they are only made
                    // visible; isHidden stays set until showFoe runs.
                    enemy.enemyNode.visible = true;
                }
            }else if(_hideStatus == FoeHiddenMoveStatus.Over){
                hideStatus = FoeHiddenMoveStatus.None;
                // The hide cycle ends and the base move restarts from Prepare.
                status = FoeMoveStatus.Prepare;
            }
        }
    }

	public override void DidEnter (State previousState) {
		base.DidEnter (previousState);
	}

	public override bool IsValidNextState (State nextState) {
		// While the base move is paused (status None) during hiding, only the death state is
		// accepted.
		return status == FoeMoveStatus.None ? nextState != null && nextState.stateType == enemyData.deathStateType : nextState != null;
	}

	public override void Update (float dt) {
        base.Update(dt);

        //预备时暂停攻击
        if(_hideStatus != FoeHiddenMoveStatus.None)
        {
            // The enemy's attack delay is advanced here while any hide phase is active.
            enemy.updateAttackDelay(dt);
        }

        if(_hideStatus == FoeHiddenMoveStatus.Prepare)
        {
            _currentHideDelay += dt;
            if(_currentHideDelay >= _hideDelay){
                hideStatus = FoeHiddenMoveStatus.Anime;
            }
        }else if(_hideStatus == FoeHiddenMoveStatus.Anime)
        {
            _currentHideDelay += dt;
            if(_currentHideDelay >= _hideDelay){
                if(warningFoe == null)
                {
                    hideStatus = FoeHiddenMoveStatus.Appear;
                }else
                {
                    hideStatus = FoeHiddenMoveStatus.Warning;
                }
            }
        }else if(_hideStatus == FoeHiddenMoveStatus.Warning)
        {
            // Warning has no timer of its own; it waits for the warning object to report Over.
            if(warningFoe.warningStatus == FoeWarningStatus.Over){
                hideStatus = FoeHiddenMoveStatus.Appear;
            }
        }else if(_hideStatus == FoeHiddenMoveStatus.Appear)
        {
            _currentHideDelay += dt;
            if(_currentHideDelay >= _hideDelay){
                hideStatus = FoeHiddenMoveStatus.Over;
            }
        }
	}

	public override void WillExit (State nextState, bool disposed) {
        if(warningFoe != null){
            warningFoe.deleteWarning();
        }

        // Always restores visibility on exit; showFoe also decrements hideUICount if the enemy was
        // still hidden.
        showFoe();

        hideStatus = FoeHiddenMoveStatus.None;
        enemy.enemyNode.sa.AnimationState.Event -= this.AnimationEvent;
		base.WillExit (nextState, disposed);
	}

	public override void LoadConfig ()
	{
		base.LoadConfig ();
        moveConfig = (FoeHiddenMoveConfig)enemyData.moveConfig;
	}

	public override void UnloadConfig ()
	{
		base.UnloadConfig ();

        moveConfig = null;
	}

    public override void enterPrepareAction(State previousState)
    {
        // Null for enemies that are not WarningFoe, which selects the no-warning path throughout.
        warningFoe = enemy as WarningFoe;

        enemy.enemyNode.sa.AnimationState.Event += this.AnimationEvent;

        // Wraps a stored index into range; index 5 with 3 distances becomes 2.
        enemy.enemyHiddenIndex = enemy.enemyHiddenIndex % moveConfig.distance.Count;
        // Coming from the prepare state, warning foes start directly in Warning, with no jump1,
        // while other foes begin a normal move.
        if (previousState.stateType == State.FoePrepare)
        {
            if (warningFoe == null)
            {
                base.enterPrepareAction(previousState);
            }
            else
            {
                hideStatus = FoeHiddenMoveStatus.Warning;
            }
        }else
        {
            if (canHide)
            {
                hideStatus = FoeHiddenMoveStatus.Prepare;
            }else
            {
                base.enterPrepareAction(previousState);
            }
        }
    }

    public override bool updateStayAction(float dt)
    {
        var r =  base.updateStayAction(dt);

        // When the base stay step returns true and hiding is allowed, the base move is paused and
        // the hide cycle begins.
        if (r && canHide)
        {
            status = FoeMoveStatus.None;
            hideStatus = FoeHiddenMoveStatus.Prepare;
        }

        return r;
    }

    public override void onUnitPosChanged()
    {
        // Position changes are ignored while a hide phase is running.
        if(hideStatus != FoeHiddenMoveStatus.None){
            return;
        }

        base.onUnitPosChanged();
    }

    protected virtual void AnimationEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
		if (e.Data.Name == "event.atk.trigger") {
			
			if(warningFoe != null){
				warningFoe.deleteWarning();
			}
			// A hit lands when the horizontal gap is within half the damage width plus half the
			// target's width; with 100 and 40, any gap up to 70 hits.
			if(Mathf.Abs(enemy.node.x - attackTarget.node.x) <= moveConfig.damageWidth / 2 + attackTarget.node.width / 2){
            	attackTarget.changeHealth(enemy, -enemy.enemyData.attack);
			}
        }else if (e.Data.Name == "event.show.trigger") {
            showFoe();
		}
    }

    private void hideFoe()
    {
        if(!enemy.isHidden){
            enemy.enemyNode.visible = false;
            enemy.isHidden = true;
            //数量++
            enemy.hideUICount++;
        }
    }

    private void showFoe()
    {
        if(enemy.isHidden){
            enemy.enemyNode.visible = true;
            enemy.isHidden = false;
            //数量--
            enemy.hideUICount--;
        }
    }

    //重设怪物位置
    private void resetFoePos()
    {
        float distance = 0;

        if(moveConfig.type == "random")
        {
            // The random type picks any entry; otherwise the distances are used in order and wrap
            // back to the first.
            distance = ListConvert.getRandomOne(moveConfig.distance);
        }else
        {
            distance = moveConfig.distance[enemy.enemyHiddenIndex];
            enemy.enemyHiddenIndex++;
            if(enemy.enemyHiddenIndex >= moveConfig.distance.Count){
                enemy.enemyHiddenIndex = 0;
            }
        }
        
        // Evaluates to the sign of distance, +1 or -1, which sets the facing.
        var direction = Mathf.Abs(distance) / distance;
        enemy.enemyNode.SetDirection(direction);

        // A positive distance places the enemy to the left of the target.
        enemy.enemyNode.x = attackTarget.node.x - distance;
    }
}
