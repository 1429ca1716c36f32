/*
 * Attack variant that deals direct damage on the trigger event, and only when the target is in
 * range. It drops the melee repositioning of the base attack. The shoot config cast is stored on
 * entry.
 */
using FairyGUI;
using Spine;
using UnityEngine;

public class FoeSkillAttack: FoeAttack{
	//===需要初始化===
	//===需要释放===
	//===需要释放===(多个状态共用数据需要手动释放)
    //===不需要释放===
    public override string stateType{
        get{
            return State.FoeSkillAttack;
        }
    }

    public FoeShootAttackConfig shootConfig{
        get;
        protected set;
    }


	public override void DidEnter (State previousState) {
		base.DidEnter (previousState);
        shootConfig = (FoeShootAttackConfig)config;
	}

    protected override void triggerAttack()
    {
		//攻击敌人
        if (enemy.inAttackRange(attackTarget))
        {
            attackTarget.changeHealth(enemy, -enemy.enemyData.attack);
        }
    }
}
