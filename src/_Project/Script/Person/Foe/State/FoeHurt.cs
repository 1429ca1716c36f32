/*
 * Hurt state. It plays the hurt clip and then passes to the enemy's move state. While the clip
 * plays, the enemy can still counter-attack, unless the hurt config sets ignoreAttack. The enemy's
 * move delay keeps advancing every frame regardless of status.
 */
using FairyGUI;
using Spine;
using UnityEngine;

public enum FoeHurtStatus
{
    None,
    Anime,
    Over
}

public class FoeHurt: FoeState{
	//===需要初始化===
    public float _currentDelay;
    /// <summary>
    /// Length of the hurt clip.
    /// </summary>
    public float _delay;

	//===需要释放===
    private FoeHurtStatus _status;

	//===需要释放===(多个状态共用数据需要手动释放)
    //===不需要释放===
    public override string stateType{
        get{
            return State.FoeHurt; 
        }
    }

	public override string _nextStateType {
		get {
			return enemyData.moveStateType;
		}
	}
    public FoeHurtConfig config{
        get;
        private set;
    }

    public FoeHurtStatus status{
        get{
            return _status;
        }
        set{
            if(_status == value){
                return;
            }
            _currentDelay = 0;
            _status = value;
            if(_status == FoeHurtStatus.Anime)
            {
                _delay = enemy.enemyNode.sa.setAnimation(enemy.getHurtAnime, false);
            } else if(_status == FoeHurtStatus.Over)
            {
                stateOver();
            }
        }
    }

	public override void DidEnter (State previousState) {
		base.DidEnter (previousState);

        status = FoeHurtStatus.Anime;
	}

	public override bool IsValidNextState (State nextState) {
		// A hurt enemy cannot be put into the hurt state again.
		return nextState != null &&
            nextState.stateType != enemyData.hurtStateType;
	}

	public override void Update (float dt) {
		if(status == FoeHurtStatus.Anime)
        {
            _currentDelay += dt;
            // Checked before the end test, so an attack can still start on the clip's last frame.
            updateAttack(dt);
            if(_currentDelay >= _delay){
                status = FoeHurtStatus.Over;
            }
        }

        enemy.updateMoveDelay(dt);
	}

    private void updateAttack(float dt)
    {
        if(config.ignoreAttack)
        {
            return;
        }

        // The attack delay still advances even when one of the units below is inactive.
        enemy.updateAttackDelay(dt);
        //攻击
        if (!enemy.active || !attackTarget.active)
        {
            return;
        }

        //检查冷却
        if (enemy.currentAttackDelay < enemy.enemyData.cooldown)
        {
            return;
        }

        //判定攻击范围
        if (!enemy.inAttackRange(attackTarget))
        {
            return;
        }

        enemy.enterAttackState();
    }

	public override void WillExit (State nextState, bool disposed) {
        status = FoeHurtStatus.None;
		base.WillExit (nextState, disposed);
	}

	public override void LoadConfig ()
	{
		base.LoadConfig ();
        config = enemyData.config.hurt;
	}

	public override void UnloadConfig ()
	{
		base.UnloadConfig ();
	}


}
