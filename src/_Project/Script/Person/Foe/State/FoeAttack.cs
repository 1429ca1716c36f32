/*
 * Runs an enemy attack as a small phase machine whose status setter does each phase's work.
 * Entering resets the counters, subscribes to Spine animation events and sets Prepare, which by
 * default moves straight to Anime; Anime plays the attack clip and times it, then Hold leads to
 * Over, which ends the state. A separate move sub-state, driven by Spine events, slides the enemy
 * toward its target. The trigger event applies the hit. A melee config with a count above one
 * replays Anime until the count is reached.
 */
using FairyGUI;
using Spine;
using UnityEngine;

public enum FoeAttackStatus
{
    None,
    Prepare,
    Anime,
    Hold,
    Over
}

public enum FoeAttackMoveStatus
{
    None,
    Prepare,
    Stay,
    Over
}

public class FoeAttack: FoeState{
    //===需要初始化===
    protected float _currentDelay;
    /// <summary>
    /// Length of the current attack clip, as returned by setAnimation.
    /// </summary>
    protected float _delay;
    /// <summary>
    /// Number of Anime phases started since entry, compared with meleeConfig.count to decide on a
    /// repeat.
    /// </summary>
    protected int _currentCount;

    //===需要释放===
    //===需要释放===(多个状态共用数据需要手动释放)
    //===不需要释放===
    public override string stateType{
        get{
            return State.FoeAttack;
        }
    }

	public override string _nextStateType {
		get {
		    // When the attack finishes, control passes to whatever move state the enemy data
		    // names.
		    return enemyData.moveStateType;
		}
	}

    public FoeAttackConfig config{
        get;
        protected set;
    }

    public FoeMeleeAttackConfig meleeConfig{
        get;
        protected set;
    }

    public bool checkResetDirection{
        get;
        protected set;
    }

    /// <summary>
    /// Accumulates time between direction checks while moving; it goes back to zero each time 0.2 s
    /// is reached.
    /// </summary>
    private float _currentResetDirectionDelay;

    private FoeAttackStatus _status;

    /// <summary>
    /// Assigning the current value is ignored, so replaying a phase needs a detour through another
    /// value. Each setter call runs synchronously, so Prepare can cascade through several phases
    /// within one assignment.
    /// </summary>
    public FoeAttackStatus status{
        get{
            return _status;
        }
        set{
            if(_status == value){
                return;
            }
            _currentDelay = 0;
            _status = value;
            if (_status == FoeAttackStatus.Prepare)
            {
                runPrepareAction();
            }
            else if(_status == FoeAttackStatus.Anime)
            {
				GameSoundManager.playSFX(CommonDefine.MonsterAttackSFX);
                enemy.reloadAtkAniName();
                runAtkAction();
            }
            else if(_status == FoeAttackStatus.Hold)
            {
                runHoldAction();
            }
            else if(_status == FoeAttackStatus.Over)
            {
                runOverAction();
            }
        }
    }

    private FoeAttackMoveStatus _moveStatus;

    /// <summary>
    /// Prepare never persists: zero speed resolves to Over and then None, any other speed to Stay,
    /// the only value updateMove acts on. Over always falls back to None, so a later start event
    /// can begin a new slide.
    /// </summary>
    public FoeAttackMoveStatus moveStatus{
        get{
            return _moveStatus;
        }
        set{
            if(_moveStatus == value){
                return;
            }
            _moveStatus = value;
            if(_moveStatus == FoeAttackMoveStatus.Prepare)
            {
                if(FloatConvert.isZero(config.speed))
                {
                    moveStatus = FoeAttackMoveStatus.Over;
                }else
                {
                    moveStatus = FoeAttackMoveStatus.Stay;
                }
            }else if(_moveStatus == FoeAttackMoveStatus.Stay)
            {
            }else if(_moveStatus == FoeAttackMoveStatus.Over)
            {
                moveStatus = FoeAttackMoveStatus.None;
            }
        }
    }

	public override void Init(StateMachine machine) {
        base.Init(machine);
	}

	/// <summary>
	/// While attacking, the enemy cannot re-enter the attack state or be put into the hurt state;
	/// any other non-null state is allowed.
	/// </summary>
	public override bool IsValidNextState (State nextState) {
		return nextState != null &&
            nextState.stateType != enemyData.attackStateType &&
            nextState.stateType != enemyData.hurtStateType;
	}

	public override void DidEnter (State previousState) {
		base.DidEnter (previousState);

        checkResetDirection = true;
        _currentResetDirectionDelay = 0;

        _currentCount = 0;

        enemy.resetAttackDelay();

        // Paired with the removal in WillExit; without it the handler would be attached once more
        // on every entry.
        enemy.enemyNode.sa.AnimationState.Event += this.AnimationEvent;

        // Set last because the cascade into Anime uses config and the counters reset above.
        status = FoeAttackStatus.Prepare;
	}

	public override void Update (float dt) {
		if(status == FoeAttackStatus.Prepare)
        {
            updatePrepareAction(dt);
        }else if(status == FoeAttackStatus.Anime)
        {
            updateAnimeAction(dt);
        }
        // Movement runs every frame whatever the attack status is.
        updateMove(dt);
	}

	public override void WillExit (State nextState, bool disposed) {
        enemy.enemyData.resetAttack();
        enemy.enemyNode.sa.AnimationState.Event -= this.AnimationEvent;
        // None has no branch in the setter, so resetting here runs no phase action.
        status = FoeAttackStatus.None;
        moveStatus = FoeAttackMoveStatus.None;
		base.WillExit (nextState, disposed);
	}

	public override void LoadConfig ()
	{
		base.LoadConfig ();

        config = enemyData.atkSkillObj.attackConfig;
        // Null when the attack config is not a melee one, which turns off melee repeats and
        // repositioning.
        meleeConfig = config as FoeMeleeAttackConfig;
	}

	public override void UnloadConfig ()
	{
		base.UnloadConfig ();
	}

    protected void AnimationEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if(e.Data.Name == "atk.move.start"){
            atkMoveStart();
        }else if(e.Data.Name == "atk.move.stop"){
            atkMoveStop();
        }else if(e.Data.Name == "event.atk.trigger")
        {
            eventAtkTrigger();
        }
    }

    protected virtual void triggerAttack()
    {
        //攻击敌人
        if (enemy.inAttackRange(attackTarget))
        {
            // Damage equals the enemy's attack value, applied only if the target is in range at
            // the moment of the trigger event.
            attackTarget.changeHealth(enemy, -enemy.enemyData.attack);
        }

        //近战攻击
        if (meleeConfig != null && meleeConfig.count > _currentCount)
        {
            var x = enemy.enemyNode.x + enemy.direction * meleeConfig.moveDistance;
            enemy.node.x = x;
            enemy.node.x = enemy.getTargetX(attackTarget);
        }
    }

    protected virtual void runPrepareAction()
    {
        status = FoeAttackStatus.Anime;
    }

    protected virtual void runAtkAction()
    {
        // Counted before the clip starts, so after the first Anime _currentCount is 1.
        _currentCount ++;
        _delay = enemy.enemyNode.sa.setAnimation(enemy.getAttackAnime(config), false);
    }

    protected virtual void runHoldAction()
    {
        status = FoeAttackStatus.Over;
    }

    protected virtual void runOverAction()
    {
        stateOver();
    }

    protected virtual void updatePrepareAction(float dt)
    {
        
    }

    protected virtual void updateAnimeAction(float dt)
    {
        _currentDelay += dt;
        if(_currentDelay >= _delay){
            // With a count of 2, the first clip ends at _currentCount 1, which is less than 2, so
            // Anime is replayed; after the second clip the count is 2 and Hold follows.
            if(meleeConfig != null && meleeConfig.count > _currentCount)
            {
                // Stepping through None makes the setter accept Anime again, which reruns
                // runAtkAction.
                status = FoeAttackStatus.None;
                status = FoeAttackStatus.Anime;
            }else{
                status = FoeAttackStatus.Hold;
            }
        }
    }

    public void updateMove(float dt)
    {
        if(_moveStatus == FoeAttackMoveStatus.Stay)
        {
            // The sign of scale.x gives the direction of travel; speed is per second, scaled by
            // dt.
            var x = enemy.node.x + enemy.node.scale.x * config.speed * dt;
            enemy.node.x = x;

            // When a right-facing enemy's x is at or left of the target's, or a left-facing one's
            // is at or right of it, x snaps to getTargetX and the direction check is skipped for
            // that frame.
            if (enemy.isFaceRight && enemy.node.x <= attackTarget.node.x ||
                !enemy.isFaceRight && enemy.node.x >= attackTarget.node.x)
            {
                enemy.node.x = enemy.getTargetX(attackTarget);
                return;
            }

            if (checkResetDirection)
            {
                _currentResetDirectionDelay += dt;
                //检查反向
                if (_currentResetDirectionDelay >= 0.2f)
                {
                    _currentResetDirectionDelay = 0f;
                    enemy.resetDirection();
                }
            }
        }
    }

    public virtual void eventAtkTrigger()
    {
        // The cooldown index advances before each hit is resolved.
        enemy.enemyData.addCooldownIndex();
        triggerAttack();
    }

    public virtual void atkMoveStart()
    {
        moveStatus = FoeAttackMoveStatus.Prepare;
    }

    public virtual void atkMoveStop()
    {
        moveStatus = FoeAttackMoveStatus.Over;
    }
}
