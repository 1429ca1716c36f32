/// <summary>
/// Shoot attack variant whose bullets start at the bullet layer's height and always get angle 0.
/// </summary>
public class LunFoeAttack : ShootFoeAttack
{
	public override string stateType
	{
		get { return State.LunFoeAttack; }
	}
	public override float bulletStartY
	{
		get { return mainNode.bulletLayer.height; }
	}

	protected override void runAtkAction()
	{
		_delay = enemy.enemyNode.sa.setAnimation("atk1", false, 0, 0f);

		enemy.enemyData.addCooldownIndex();
		shootStatus = ShootFoeAttackStatus.Prepare;
		// This is set after the status change, which zeroes it, so the first volley fires on the
		// next Update.
		_currentShootDelay = bulletConfig.interval;
	}

	protected override void createBullet(EnemyBulletData bulletData)
	{
		bulletData.angle = 0f;
		unitMgr.createEnemyBullet(bulletData);
	}
}
