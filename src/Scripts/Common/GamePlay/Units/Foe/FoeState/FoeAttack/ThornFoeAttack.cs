/// <summary>
/// Shoot attack that spawns its bullets at the bullet layer's height and plays the atk1 animation.
/// </summary>
public class ThornFoeAttack : ShootFoeAttack
{
	public override string stateType
	{
		get { return State.ThornFoeAttack; }
	}
	public override float bulletStartY
	{
		get { return mainNode.bulletLayer.height; }
	}

	protected override void runAtkAction()
	{
		_delay = enemy.enemyNode.sa.setAnimation("atk1", false, 0, 0f);
	}
}
