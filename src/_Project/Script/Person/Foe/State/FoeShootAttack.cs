/*
 * Ranged attack that keeps the base phase timing but replaces direct damage with a bullet. The
 * bullet is fired from the shoot position toward the target's center, using the shoot config cast
 * at entry.
 */
using FairyGUI;
using Spine;
using UnityEngine;

public class FoeShootAttack: FoeAttack{
	//===需要初始化===
	//===需要释放===
	//===需要释放===(多个状态共用数据需要手动释放)
    //===不需要释放===
    public override string stateType{
        get{
            return State.FoeShootAttack;
        }
    }

    public FoeShootAttackConfig shootConfig{
        get;
        protected set;
    }


	public override void DidEnter (State previousState) {
		base.DidEnter (previousState);
        // The cast is done after the base entry; triggerAttack only runs later, from an animation
        // event, so shootConfig is ready by then.
        shootConfig = (FoeShootAttackConfig)config;
	}

    protected override void triggerAttack()
    {
        var from = enemy.enemyNode.GetShootPos(enemy.mainNode.bulletLayer);
		var to = this.attackTarget.center - from;
		// The y component is negated before Atan2, flipping the vertical axis before conversion
		// with toAngle.
		var angle = FloatConvert.toAngle(Mathf.Atan2(-to.y, to.x));
		EnemyBulletData bulletData = new EnemyBulletData(shootConfig.bullet, shootConfig, enemy, from, angle);
		unitMgr.createEnemyBullet(bulletData);
    }
}
