/*
 * Volley attack for foes: once triggered, shootStatus alternates between Prepare, which waits
 * bulletConfig.interval seconds in Update, and Anime, which spawns one volley at once and then
 * either returns to Prepare or, after shootTimes volleys, goes to Over. The parent attack status
 * only becomes Over once it has reached Hold and shootStatus is Over, checked in both Update and
 * runHoldAction. Subclasses override the start height, the animation and how each bullet is
 * created.
 */
using UnityEngine;

public enum ShootFoeAttackStatus
{
	None,
	Prepare,
	Anime,
	Over
}

public class ShootFoeAttack : FoeAttack
{
	public override string stateType
	{
		get { return State.ShootFoeAttack; }
	}
	public int currentShootTime { get; private set; }
	public virtual float bulletStartY
	{
		get { return -300f; }
	}

	protected float _shootDelay;
	protected float _currentShootDelay;
	public ShootFoeAttackStatus _shootStatus;
	public ShootFoeAttackStatus shootStatus
	{
		get { return _shootStatus; }
		set
		{
			if (_shootStatus == value)
				return;

			_currentShootDelay = 0f;
			_shootStatus = value;

			if (_shootStatus == ShootFoeAttackStatus.Prepare) {
				_shootDelay = bulletConfig.interval;
				return;
			}

			if (_shootStatus == ShootFoeAttackStatus.Anime)
			{
				createBullet();
				// The count is checked after the shot, so a shootTimes of 0 or less still fires
				// one volley.
				if (currentShootTime >= bulletConfig.shootTimes) {
					shootStatus = ShootFoeAttackStatus.Over;
					checkOverAction();
				}
				else {
					shootStatus = ShootFoeAttackStatus.Prepare;
				}
				return;
			}

			if (_shootStatus == ShootFoeAttackStatus.Over) {
				currentShootTime = 0;
				return;
			}
		}
	}
	public FoeShootAttackConfig shootConfig { get; private set; }
	public WeaponBulletConfig bulletConfig { get; private set; }

	public override void DidEnter(State previousState)
	{
		base.DidEnter(previousState);

		currentShootTime = 0;
	}

	public override void Update(float dt)
	{
		base.Update(dt);

		if (shootStatus == ShootFoeAttackStatus.Prepare) {
			_currentShootDelay += dt;
			if (_currentShootDelay >= _shootDelay) {
				shootStatus = ShootFoeAttackStatus.Anime;
			}
		}

		checkOverAction ();
	}

	public override void WillExit(State nextState, bool disposed)
	{
		// Resetting to None lets the next entry's Prepare assignment pass the setter's equality
		// check.
		shootStatus = ShootFoeAttackStatus.None;

		base.WillExit(nextState, disposed);
	}

	public override void LoadConfig()
	{
		base.LoadConfig();

		shootConfig = (FoeShootAttackConfig)config;
		bulletConfig = shootConfig.bullet;
	}

	public override void UnloadConfig()
	{
		base.UnloadConfig();

		shootConfig = null;
		bulletConfig = null;
	}

	protected override void runAtkAction()
	{
		_delay = enemy.enemyNode.sa.setAnimation("atk3", false, 0, 0);
	}

	protected override void runHoldAction()
	{
		if (shootStatus == ShootFoeAttackStatus.Over) {
			checkOverAction ();
			return;
		}

		enemy.playHoldAnime();
	}

	protected virtual void checkOverAction()
	{
		if (status == FoeAttackStatus.Hold && shootStatus == ShootFoeAttackStatus.Over) {
			status = FoeAttackStatus.Over;
		}
	}

	private void createBullet()
	{
		// Example: 3 groups 100 apart around a hero at x 500 give groupWidth 200 and groups at
		// 400, 500, 600; with isEdge they sit at 500, 600, 700 when the foe is to the right,
		// otherwise at 300, 400, 500.
		float groupWidth = (bulletConfig.bulletGroupCount - 1f) * bulletConfig.bulletGroupInterval;
		float startGroupPos = hero.center.x - groupWidth / 2f;
		if (bulletConfig.isEdge) {
			startGroupPos = enemy.node.x > hero.node.x ? hero.center.x : hero.center.x - groupWidth;
		}
		for (int i = 0; i < bulletConfig.bulletGroupCount; ++i) {
			Vector2 groupPosition = new Vector2 (startGroupPos + i * bulletConfig.bulletGroupInterval, bulletStartY);

			float width = (bulletConfig.bulletCount - 1) * bulletConfig.bulletInterval;
			float startPos = groupPosition.x - width / 2f;

			for (int j = 0; j < bulletConfig.bulletCount; ++j) {
				Vector2 originPosition = new Vector2 (startPos + j * bulletConfig.bulletInterval, bulletStartY);

				// The direction has no x part, so each bullet aims straight up or down toward the
				// hero's center height.
				Vector2 direction = new Vector2 (originPosition.x, hero.center.y) - originPosition;
				float angle = FloatConvert.toAngle (Mathf.Atan2 (-direction.y, direction.x));

				EnemyBulletData bulletData = new EnemyBulletData (shootConfig.bullet, shootConfig, enemy, originPosition, angle, 1f);
				// Only the first bullet of each group carries the warning, placed at the group's
				// center x.
				bulletData.warningEffect = j == 0;
				bulletData.warningEffectX = groupPosition.x;
				createBullet (bulletData);
			}
		}
		currentShootTime++;
	}

	protected virtual void createBullet(EnemyBulletData bulletData)
	{
		unitMgr.createEnemyBullet(bulletData);
	}

	public override void eventAtkTrigger()
	{
		enemy.enemyData.addCooldownIndex();
		shootStatus = ShootFoeAttackStatus.Prepare;
		// The setter zeroes the elapsed time, so it is set to a full interval to fire the first
		// volley on the next Update; interval 0.5 with shootTimes 3 gives volleys at once, at 0.5
		// s and at 1.0 s.
		_currentShootDelay = bulletConfig.interval;
	}
}
