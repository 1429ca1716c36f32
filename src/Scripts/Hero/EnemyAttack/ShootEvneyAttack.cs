/*
 * Layers a volley of timed shots on top of the attack state. The base attack plays the atk3
 * animation; its "event.atk.trigger" event starts the volley in Prepare. Each Prepare waits
 * shootConfig.interval, then Anime creates a shot and loops back to Prepare until shootTimes shots
 * have been counted, and then goes to Over. The attack ends only when the attack status is Hold
 * and the volley is Over, which checkOverAction checks every frame and again from runHoldAction.
 */
using UnityEngine;

public enum ShootEnemyAttackStatus
{
    None,
    Prepare,
    Anime,
    Over
}

public class ShootEnemyAttack : EnemyAttack
{
    public override string stateType { get { return State.ShootEnemyAttack; } }
    public int currentShootTime { get; private set; }

    protected float _shootDelay;
    protected float _currentShootDelay;
    public ShootEnemyAttackStatus _shootStatus;
    /// <summary>
    /// Vertical start of each shot; subclasses override it with the bullet layer's height.
    /// </summary>
    public virtual float bulletStartY { get { return -300f; } }

    public ShootEnemyAttackStatus shootStatus {
        get { return this._shootStatus; }
        set {
            if (this._shootStatus == value) { return; }

            // Every real status change restarts the shot timer; setting the current value again
            // changes nothing.
            this._currentShootDelay = 0f;

            this._shootStatus = value;
            if (this._shootStatus == ShootEnemyAttackStatus.Prepare)
            {
                this._shootDelay = this.shootConfig.interval;
            }
            else if (this._shootStatus == ShootEnemyAttackStatus.Anime)
            {
                this.createBullet();
                // Setting the status from inside its own setter moves on at once: Over resets the
                // shot count, and Prepare reloads the interval. E.g. shootTimes 3 gives Prepare,
                // Anime three times, then Over.
                if (this.currentShootTime >= this.shootConfig.shootTimes)
                {
                    this.shootStatus = ShootEnemyAttackStatus.Over;
                    this.checkOverAction();
                }
                else
                {
                    this.shootStatus = ShootEnemyAttackStatus.Prepare;
                }
            }
            else if (this._shootStatus == ShootEnemyAttackStatus.Over)
            {
                // 一轮射击完毕后，重置子弹次数
                this.currentShootTime = 0;
            }
        }
	}

	public override void DidEnter(State previousState){
		base.DidEnter(previousState);

        this.currentShootTime = 0;
	}

	public override void Update(float dt)
	{
        base.Update(dt);

		if (shootStatus == ShootEnemyAttackStatus.Prepare)
		{
			_currentShootDelay += dt;
			if (_currentShootDelay >= _shootDelay)
			{
				shootStatus = ShootEnemyAttackStatus.Anime;
			}
		}

        // Checked every frame so the attack can end as soon as both conditions meet.
        this.checkOverAction();
	}

	public override void WillExit(State nextState, bool disposed)
    {
		this.shootStatus = ShootEnemyAttackStatus.None;
		base.WillExit(nextState, disposed);
	}

    protected override void runAtkAction()
    {
        this._delay = enemy.enemyNode.sa.setAnimation("atk3", false);
    }

    protected override void runHoldAction()
    {
        // Once the volley is over, reaching hold ends the attack at once instead of playing the
        // hold animation.
        if (this.shootStatus == ShootEnemyAttackStatus.Over)
        {
            this.checkOverAction();
            return;
        }

        enemy.playHoldAnime();
    }

    /// <summary>
    /// 检测一轮攻击是否结束
    /// </summary>
    protected virtual void checkOverAction()
    {
        // Both the attack and the volley must be finished; either one alone keeps the state
        // running.
        if (this.status == EnemyAttackStatus.Hold && this.shootStatus == ShootEnemyAttackStatus.Over)
        {
            this.status = EnemyAttackStatus.Over;
        }
    }

    private void createBullet()
    {
        // Only attackMode 2 gets past this point, so other modes return before the shot is
        // counted.
        if (enemy.enemyData.attackMode != 2) { return;}
        
        // 计算子弹群之间分散的总宽度
        float groupLoadWidth = (this.shootConfig.bulletGroupCount - 1f) * this.shootConfig.bulletGroupInterval;
        // Groups are centred on the target; e.g. 3 groups 100 apart give a width of 200, with
        // groups at center-100, center and center+100.
        float startX = this.target.center.x - groupLoadWidth / 2f;
        if (this.shootConfig.isEdge)
        {
            // With isEdge, the groups lie on the enemy's side of the target, with one edge at the
            // target center: starting at center.x when the enemy is to the right, or at center.x
            // minus the width when it is to the left.
            startX = this.enemy.node.x > this.target.node.x ? this.target.center.x : this.target.center.x - groupLoadWidth;
        }

        for (int shootIndex = 0; shootIndex < this.shootConfig.bulletGroupCount; ++shootIndex)
        {
            Vector2 groupPos = new Vector2(startX + shootIndex * this.shootConfig.bulletGroupInterval, this.bulletStartY);
            
            // 计算一组子弹之间分散的总宽度
            float loadWidth = (this.shootConfig.bulletCount - 1) * this.shootConfig.bulletInterval;
            // 发射子弹的开始位置
            Vector2 startPos = new Vector2(groupPos.x - loadWidth / 2f, this.bulletStartY);
            for (int i = 0; i < this.shootConfig.bulletCount; ++i)
            {
                Vector2 pos = new Vector2(startPos.x + i * this.shootConfig.bulletInterval, this.bulletStartY);
                //根据子弹创建的坐标计算需要发射角度
                Vector2 vect = new Vector2(pos.x, this.target.center.y) - pos;
                FloatConvert.toAngle(Mathf.Atan2(-vect.y, vect.x));
            }
        }

        // 子弹次数加1
        ++this.currentShootTime;
    }

    protected virtual void createBullet(EnemyBulletData bulletData)
    {
        this.unitMgr.createEnemyBullet(bulletData);
    }

    protected override void AnimationEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "event.atk.trigger") {
            enemy.enemyData.addCooldownIndex();

            this.shootStatus = ShootEnemyAttackStatus.Prepare;
            // Setting the counter to the interval after Prepare makes the first shot fire on the
            // next Update instead of one interval later.
            this._currentShootDelay = this.shootConfig.interval;
        }
    }
}
