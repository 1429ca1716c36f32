/// <summary>
/// Death state that leaves a bomb behind. On entry it reads the bomb config from the move config,
/// creates a bomb bullet at the enemy's position, and shows its warning for this state's delay plus
/// the bomb time at the bomb width. On exit it sets the bomb to Prepare unless its display object
/// is disposed, then drops the reference.
/// </summary>
public class BombFoeDeath : FoeDeath {
	public override string stateType { get { return State.BombFoeDeath; } }

	public EnemyBombBullet bombBullet { get; private set; }

	public override void DidEnter(State previousState)
	{
		base.DidEnter(previousState);

		FoeBombMoveConfig config = (FoeBombMoveConfig)this.enemyData.moveConfig;

		EnemyBulletData bulletData = new EnemyBulletData(config.bomb, null, enemy, this.enemyNode.xy, 0f, 1f);
		this.bombBullet = (EnemyBombBullet)this.unitMgr.createEnemyBullet(bulletData);
		this.bombBullet.createWarning(this._delay + config.bomb.bombTime, config.bomb.bombWidth);
	}

	public override void WillExit(State nextState, bool disposed)
	{
		if (!this.bombBullet.node.displayObject.isDisposed)
		{
			this.bombBullet.status = EnemyBombBulletStatus.Prepare;
		}
		this.bombBullet = null;
		base.WillExit(nextState, disposed);
	}
}
