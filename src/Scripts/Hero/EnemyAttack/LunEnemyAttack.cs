/*
 * Shooting attack that fires from the top of the bullet layer and returns to EnemyHidden when
 * done. It starts the volley in runAtkAction instead of waiting for an animation event, and it
 * cannot finish before the hidden config's show time has passed.
 */
using UnityEngine;

public class LunEnemyAttack : ShootEnemyAttack
{
    public override string stateType { get { return State.LunEnemyAttack; } }
    public override float bulletStartY {get { return this.mainNode.bulletLayer.height; }}

	protected override void runAtkAction()
	{
		_delay = enemy.enemyNode.sa.setAnimation("atk1", false);

		enemy.enemyData.addCooldownIndex();

		this.shootStatus = ShootEnemyAttackStatus.Prepare;
		// With the counter already at the interval, the next Update reaches it and the first shot
		// fires at once.
		_currentShootDelay = this.shootConfig.interval;
    }

    protected override void runOverAction()
    {
        this.machine.TryEnter(State.EnemyHidden);
    }

    protected override void createBullet(EnemyBulletData bulletData)
    {
        // Every bullet from this attack is created with angle 0.
        bulletData.angle = 0;
        this.unitMgr.createEnemyBullet(bulletData);
    }

    protected override void checkOverAction()
    {
        // Same gate as the hidden attack: the volley may be done, but the attack ends only after
        // showTime passes the configured value.
        if (this.enemy.showTime <= this.enemy.enemyData.config.hiddenConfig.showTime)
        {
            return;
        }

        base.checkOverAction();
    }
}
