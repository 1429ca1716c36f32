/*
 * Enemy projectiles built on Bullet: each reads an EnemyBulletData from its creation config and
 * targets the active heroes. The subclasses run timed state machines. A status setter resets the
 * shared timer and starts a phase's action, and enableUpdate adds dt until the phase's _delay is
 * reached, then moves to the next status. Falling and thorn bullets show a pooled warning node,
 * wait, then move. The lun bullet adds an animation cycle after its attack starts, the poison
 * bullet stays in place and fades, and the bomb bullet hurts only on a Spine animation event.
 */
using UnityEngine;

public enum EnemyBombBulletStatus
{
    None,
    PrepareWarning,
    Prepare,
    Anime,
    Over
}

public enum EnemyFallBulletStatus
{
    None,
    Prepare,
    Anime,
    Attack,
    Over
}

public enum EnemyLunBulletStatus
{
    None,
    Appear,
    Stay,
    Disappear,
    Over
}

public enum EnemyPoisonBulletStatus
{
    None,
    Prepare,
    Anime1,
    Anime2,
    Anime3,
    Over
}

public enum EnemyThornBulletStatus
{
    None,
    Prepare,
    Anime,
    Attack
}

/// <summary>
/// A ground bomb that never moves or leaves by bounds. It loops "boom1" for bombTime, plays "boom2"
/// once and then deletes itself, and it can hurt only in the update right after its animation emits
/// "event.atk.trigger".
/// </summary>
public class EnemyBombBullet : EnemyWarningBullet
{
    #region properties
    private float _currentDelay;
    private float _delay;
    /// <summary>
    /// Set by the animation event and cleared in the next enableUpdate after the base contact pass,
    /// so it opens exactly one round of contact checks.
    /// </summary>
    private bool _canTriggerHurt;
    #endregion

    #region control
    protected override bool checkOutSpaceX
    {
        get
        {
            return false;
        }
    }

    protected override bool checkOutSpaceY
    {
        get
        {
            return false;
        }
    }
    #endregion

    #region logic
    public FoeBombConfig bombConfig { get; private set; }
    #endregion

    #region override methods
    public override void popPrepare()
    {
        base.popPrepare();

        // The data's config is cast to FoeBombConfig, so bomb bullets must be created with one.
        bombConfig = (FoeBombConfig)bulletData.config;

        // Contacts stay off until the trigger event turns them on.
        ignoreContact = true;
        _canTriggerHurt = false;
    }

    public override void popNode()
    {
        base.popNode();

        // Hidden until the Prepare phase shows it. The listener added next is removed in pushNode,
        // so a reused node does not call the handler twice.
        bulletNode.visible = false;

        // bind event listener
        bulletNode.sa.AnimationState.Event += AnimationEvent;
    }

    private EnemyBombBulletStatus _status;
    public EnemyBombBulletStatus status
    {
        get { return _status; }
        set
        {
            // Setting the same value is ignored, so the timer resets only on a real change;
            // PrepareWarning and None just reset the timer and run no action.
            if (_status == value)
                return;

            //update status
            _currentDelay = 0f;
            _status = value;

            switch (status)
            {
                case EnemyBombBulletStatus.Prepare:
                    runPrepareAction();
                    break;
                case EnemyBombBulletStatus.Anime:
                    runBombAction();
                    break;
                case EnemyBombBulletStatus.Over:
                    runOverAction();
                    break;
            }
        }
    }

    public override void popExtraParts()
    {
        base.popExtraParts();

        // Starts in PrepareWarning, which this class's update does not advance; timing begins once
        // status is set to Prepare.
        status = EnemyBombBulletStatus.PrepareWarning;
    }

    public override void enableUpdate(float dt)
    {
        base.enableUpdate(dt);

        if (_canTriggerHurt)
        {
            _canTriggerHurt = false;
        }

        if (status == EnemyBombBulletStatus.Prepare)
        {
            _currentDelay += dt;
            // With a bombTime of 1.5, "boom1" loops for 1.5 before "boom2" starts.
            if (_currentDelay >= _delay)
            {
                status = EnemyBombBulletStatus.Anime;
            }
        }
        else if (_status == EnemyBombBulletStatus.Anime)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = EnemyBombBulletStatus.Over;
            }
        }
    }

    public override void pushNode()
    {
        // remove listener
        bulletNode.sa.AnimationState.Event -= AnimationEvent;
        bulletNode.visible = false;

        base.pushNode();
    }

    public override void pushExtraParts()
    {
        // Clearing to None makes the next PrepareWarning count as a change.
        status = EnemyBombBulletStatus.None;

        base.pushExtraParts();
    }

    public override void pushOver(bool dispose = false)
    {
        bombConfig = null;

        base.pushOver(dispose);
    }
    #endregion

    #region tool methods
    private void runPrepareAction()
    {
        bulletNode.visible = true;
        bulletNode.sa.setAnimation("boom1", true);
        _delay = bombConfig.bombTime;
    }

    private void runBombAction()
    {
        // The return value of setAnimation is used as the phase length, so Over follows when
        // "boom2" finishes.
        _delay = bulletNode.sa.setAnimation("boom2", false);
    }

    private void runOverAction()
    {
        deleteDirty();
    }
    #endregion

    #region checkContact
    protected override bool checkContact(Unit unit)
    {
        var hero = unitMgr.hero;

        // The unit argument is ignored: only unitMgr.hero and horizontal distance are tested. With
        // bombWidth 200 and a hero 60 wide, centers within 130 of each other hit, and only while
        // _canTriggerHurt is set.
        return Mathf.Abs(node.x - hero.node.x) <=
               bombConfig.bombWidth / 2 + hero.node.width / 2 && 
               _canTriggerHurt;
    }
    #endregion

    #region events
    void AnimationEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "event.atk.trigger")
        {
            _canTriggerHurt = true;
            ignoreContact = false;
            // Opens contacts and removes the warning through deleteWarning at the moment of the
            // trigger.
            deleteWarning();
        }
    }
    #endregion
}

/// <summary>
/// A straight enemy projectile that hurts active heroes. Its data comes from the "bulletData" entry
/// of the creation config, and its pool is chosen by the config's bulletClass and character.
/// </summary>
public class EnemyBullet : Bullet
{
    #region properties
    public EnemyBulletData bulletData { get; private set; }

    public override UnitStackObject stackObject
    {
        get
        {
            return unitMgr.enemyBulletStacks[bulletData.config.bulletClass][bulletData.config.character];
        }
    }
    #endregion

    #region override methods
    protected override void prepareCreate()
    {
        base.prepareCreate();

        bulletData = _config["bulletData"] as EnemyBulletData;

        // The start height is shifted by offset times FloatConvert.toCCRandomMINUS11(1f), so an
        // offset of 0 leaves pos unchanged.
        startPos = bulletData.pos
                   + new Vector2(0, bulletData.config.offset * FloatConvert.toCCRandomMINUS11(1f));
        angle = bulletData.angle;
        sourceUnit = bulletData.unit;
        speed = bulletData.config.speed;
        bulletConfig = bulletData.config;
    }

    public override void popPrepare()
    {
        base.popPrepare();

        // now you can update bullet data

        bulletData = _config["bulletData"] as EnemyBulletData;

        // Repeats the prepareCreate setup because a pooled bullet is popped again with new
        // bulletData in _config.
        startPos = bulletData.pos
                   + new Vector2(0, bulletData.config.offset * FloatConvert.toCCRandomMINUS11(1f));
        angle = bulletData.angle;
        sourceUnit = bulletData.unit;
        speed = bulletData.config.speed;
        bulletConfig = bulletData.config;
    }

    public override System.Collections.Generic.IEnumerable<Unit> getTargetUnits()
    {
        return unitMgr.activeHeros();
    }

    public override void beginContact(Unit unit)
    {
        // Targets come from activeHeros, so the cast assumes every contacted unit is a Hero.
        var hero = unit as Hero;

        // Only Once bullets deal direct damage, equal to attack times attackRate, negated: an
        // attack of 50 with a rate of 1.5 changes health by -75.
        if (damageType == DamageType.Once)
        {
            hero.changeHealth(
                sourceUnit,
                -sourceData.attack * bulletData.attackRate,
                0,
                0,
                true,
                true);
        }

        // The dot applies for every damage type, so a MultiplyTime bullet applies only its dot,
        // once per hero, because contacts are not repeated.
        hero.triggerDotEffect(bulletData.config.dot, sourceUnit);

        if (damageType == DamageType.Once)
        {
            // Once bullets are removed after their first hit; other types keep going.
            deleteDirty();
        }
    }
    #endregion
}

/// <summary>
/// A bullet that waits through a warning phase, optionally tracking the hero sideways, then moves
/// along its angle. It deletes itself once past the bottom of the bullet layer and may drop a
/// follow-up bullet.
/// </summary>
public class EnemyFallBullet : EnemyBullet
{
    #region properties
    protected float _currentDelay;
    protected float _delay;
    private float _warningDelay;
    /// <summary>
    /// Horizontal distance to the hero when popped; following keeps this gap instead of centering
    /// on the hero.
    /// </summary>
    private float _offsetX;
    private float _followSpeed;
    #endregion

    #region control
    protected override bool checkOutSpaceX
    {
        get
        {
            return false;
        }
    }
    protected override float fixAngle
    {
        get
        {
            return -90;
        }
    }
    #endregion

    #region logic
    public EducationUI.WarningEffectNode effectNode { get; private set; }
    private EnemyFallBulletStatus _status;
    public EnemyFallBulletStatus status
    {
        get { return _status; }
        protected set
        {
            if (_status == value)
                return;

            _currentDelay = 0f;
            _status = value;

            if (_status == EnemyFallBulletStatus.Prepare)
            {
                if (bulletData.warningEffect)
                {
                    effectNode = mainNode.popWarningEffectNode();
                    effectNode.page.selectedPage = "normal";
                    mainNode.effectLayer.AddChild(effectNode);
                    effectNode.SetPivot(0.5f, 1f, true);
                    // The node is bottom-centered on the effect layer's lower edge at
                    // warningEffectX.
                    effectNode.xy = new Vector2(
                        bulletData.warningEffectX, mainNode.effectLayer.height);
                    // The width spans the whole volley plus 60: a count of 3, an interval of 100
                    // and a bullet width of 50 give 2*100+50+60 = 310.
                    effectNode.width = (bulletData.config.bulletCount - 1) *
                                       bulletData.config.bulletInterval +
                                       bulletNode.width + 60;
                }
                // Prepare gets warningTime minus the Anime length, so the two phases together last
                // warningTime. A warningTime of 2 gives 1.2 then 0.8; 0.5 clamps Prepare to 0, but
                // Anime still lasts 0.8.
                _delay = Mathf.Max(bulletData.config.warningTime - _warningDelay, 0f);
            }
            else if (_status == EnemyFallBulletStatus.Anime)
            {
                if (effectNode != null)
                {
                    // The warning page and its animation cover only the final _warningDelay before
                    // Attack.
                    effectNode.page.selectedPage = "warning";
                    effectNode.warningAni.Play();
                }
                _delay = _warningDelay;
            }
            else if (_status == EnemyFallBulletStatus.Attack)
            {
                runAttackAction();
            }
            else if (_status == EnemyFallBulletStatus.Over)
            {
                runOverAction();
            }
        }
    }
    #endregion

    #region override methods
    public override void popExtraParts()
    {
        base.popExtraParts();

        _warningDelay = 0.8f;
        _followSpeed = 400f;
        _offsetX = node.x - unitMgr.hero.node.x;

        // Entering Prepare reads _warningDelay and builds the warning node, so the values above
        // must be set first. Tracking is capped at 400 per second.
        status = EnemyFallBulletStatus.Prepare;
    }

    public override void pushExtraParts()
    {
        // The warning node goes back to the pool before status is cleared; None runs no branch in
        // the setter.
        removeWarningAction();

        status = EnemyFallBulletStatus.None;

        base.pushExtraParts();
    }

    public override void enableUpdate(float dt)
    {
        base.enableUpdate(dt);

        if (status == EnemyFallBulletStatus.Prepare)
        {
            _currentDelay += dt;

            if (bulletData.config.isFollow)
            {
                // Steps toward hero x plus _offsetX by at most _followSpeed*dt; with dt 0.02 that
                // is 8 per update, so a gap of 20 closes in three updates.
                var offset = unitMgr.hero.node.x + _offsetX - bulletNode.x;
                var newOffset = Mathf.Min(Mathf.Abs(offset), _followSpeed * dt);
                var newOffsetValue = offset > 0 ? newOffset : -newOffset;
                bulletNode.x += newOffsetValue;

                if (effectNode != null)
                {
                    // The warning node shifts by the same step to stay aligned.
                    effectNode.x += newOffsetValue;
                }
            }

            if (_currentDelay >= _delay)
            {
                status = EnemyFallBulletStatus.Anime;
            }
        }
        else if (_status == EnemyFallBulletStatus.Anime)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = EnemyFallBulletStatus.Attack;
            }
        }
        else if (status == EnemyFallBulletStatus.Attack)
        {
            updateAttack(dt);
        }
    }

    protected virtual void runAttackAction()
    {
    }

    protected virtual void updateAttack(float dt)
    {
        // Over is reached when position.y minus half the height reaches the layer height; with
        // height 40 and a layer 1000 tall, that happens at y 1020.
        if (node.position.y - node.height / 2 >= mainNode.bulletLayer.height)
        {
            status = EnemyFallBulletStatus.Over;
        }
    }

    protected override void updateNodePosition(float dt)
    {
        // Holds still through Prepare and Anime; only Attack and Over move.
        if (status != EnemyFallBulletStatus.Attack &&
            status != EnemyFallBulletStatus.Over)
            return;

        base.updateNodePosition(dt);
    }

    protected virtual void runOverAction()
    {
        // create enemybullet
        var shootAttackCon = bulletData.atttackCon as FoeShootAttackConfig;

        // A follow-up bullet is dropped only when the attack config is a FoeShootAttackConfig with
        // a dropout and a warning node still exists. It starts at the warning's x on the layer's
        // bottom edge, with angle 0 and rate 1.
        if (shootAttackCon != null &&
            shootAttackCon.dropout != null &&
            effectNode != null)
        {
            var pos = new Vector2(effectNode.x, mainNode.bulletLayer.height);
            var newBulletData = new EnemyBulletData(
                shootAttackCon.dropout, shootAttackCon, sourceUnit, pos, 0, 1f);

            unitMgr.createEnemyBullet(newBulletData);
        }

        removeWarningAction();
        deleteDirty();
    }

    protected void removeWarningAction()
    {
        if (effectNode != null)
        {
            // Nulling the field after pooling makes a second call do nothing.
            mainNode.pushWarningEffectNode(effectNode);
            effectNode = null;
        }
    }
    #endregion
}

/// <summary>
/// A falling bullet that, once Attack starts, plays appear, loop and fade phases on its own
/// sub-state. It can hit only after its animation emits "event.atk.trigger".
/// </summary>
public class EnemyLunBullet : EnemyFallBullet
{
    #region properties
    private bool _triggerContact;
    private EnemyLunBulletStatus _animeStatus;
    #endregion

    #region control
    protected override float fixAngle
    {
        get
        {
            return 0;
        }
    }
    #endregion

    #region logic
    /// <summary>
    /// Uses the same _currentDelay and _delay as the fall status; the two are used only during
    /// Attack, when the fall phases no longer advance.
    /// </summary>
    protected EnemyLunBulletStatus animeStatus
    {
        get { return _animeStatus; }
        set
        {
            if (_animeStatus == value)
                return;
            _animeStatus = value;
            _currentDelay = 0f;
            if (_animeStatus == EnemyLunBulletStatus.Appear)
            {
                bulletNode.visible = true;
                _delay = bulletNode.sa.setAnimation("ammo1", false);
            }
            else if (_animeStatus == EnemyLunBulletStatus.Stay)
            {
                // The warning is removed here, so effectNode is already null when Over runs, and
                // runOverAction drops no follow-up bullet.
                removeWarningAction();
                // loop stay
                _delay = bulletNode.sa.setAnimation("ammo2", true);

                if (!bulletData.config.effectTime.isZero())
                {
                    // A nonzero effectTime replaces the loop length and leaves 0.2 for Disappear:
                    // an effectTime of 3 gives 2.8 then 0.2.
                    _delay = bulletData.config.effectTime - 0.2f;
                }
            }
            else if (_animeStatus == EnemyLunBulletStatus.Disappear)
            {
                _delay = 0.2f;
            }
            else if (_animeStatus == EnemyLunBulletStatus.Over)
            {
                // Setting the fall status to Over runs runOverAction, which also marks the bullet
                // for deletion.
                status = EnemyFallBulletStatus.Over;
                deleteDirty();
            }
        }
    }
    #endregion

    #region override methods
    public override void popPrepare()
    {
        base.popPrepare();

        _triggerContact = false;
    }

    public override void popNode()
    {
        base.popNode();

        // Hidden until Appear, and anchored at the bottom center. Alpha is reset to 1 because
        // Disappear fades it to 0 before the node is pooled, and the listener is removed in
        // pushNode.
        bulletNode.visible = false;
        bulletNode.SetPivot(0.5f, 1f, true);

        bulletNode.sa.AnimationState.Event += AnimationStateEvent;
        bulletNode.sa.skeleton.A = 1f;
    }

    public override void pushNode()
    {
        bulletNode.sa.AnimationState.Event -= AnimationStateEvent;

        base.pushNode();
    }

    public override void pushExtraParts()
    {
        animeStatus = EnemyLunBulletStatus.None;
        
        base.pushExtraParts();
    }

    protected override void runAttackAction()
    {
        base.runAttackAction();

        animeStatus = EnemyLunBulletStatus.Appear;
    }

    protected override void updateAttack(float dt)
    {
        // The base may end the bullet first if it has passed the layer bottom.
        base.updateAttack(dt);
        
        if (animeStatus == EnemyLunBulletStatus.Appear)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                animeStatus = EnemyLunBulletStatus.Stay;
            }
        }
        else if (animeStatus == EnemyLunBulletStatus.Stay)
        {
            _currentDelay += dt;

            if (_currentDelay >= _delay)
            {
                animeStatus = EnemyLunBulletStatus.Disappear;
            }
        }
        else if (animeStatus == EnemyLunBulletStatus.Disappear)
        {
            _currentDelay += dt;

            if (bulletNode.sa != null)
            {
                // Alpha falls linearly over the 0.2 Disappear: 0.1 in, it is 0.5.
                var factor = Mathf.Clamp01(1f - _currentDelay / _delay);
                bulletNode.sa.skeleton.A = factor;
            }

            if (_currentDelay >= _delay)
            {
                animeStatus = EnemyLunBulletStatus.Over;
            }
        }
    }
    #endregion

    #region checkContact
    protected override bool checkContact(Unit unit)
    {
        // _triggerContact stays true after the event until the next popPrepare, so contacts remain
        // live through Stay and Disappear.
        if (!_triggerContact)
            return false;

        return base.checkContact(unit);
    }
    #endregion

    #region events
    void AnimationStateEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "event.atk.trigger")
        {
            // now contact
            _triggerContact = true;
        }
    }
    #endregion
}

/// <summary>
/// A still area that fades in, lingers and fades out over effectTime, applying only its dot to each
/// hero it touches.
/// </summary>
public class EnemyPoisonBullet : EnemyBullet
{
    #region properties
    public float _currentDelay;
    public float _delay;
    #endregion

    #region control
    protected override bool checkOutSpaceX
    {
        get
        {
            return false;
        }
    }

    protected override bool checkOutSpaceY
    {
        get
        {
            return false;
        }
    }
    #endregion

    #region logic
    private EnemyPoisonBulletStatus _status;
    public EnemyPoisonBulletStatus status
    {
        get { return _status; }
        set
        {
            if (_status == value)
                return;

            // update status
            _currentDelay = 0f;
            _status = value;

            switch (_status)
            {
                case EnemyPoisonBulletStatus.Prepare:
                    bulletNode.sa.setAnimation("book1", true);
                    // Prepare passes straight to Anime1 inside the same set, and the nested set
                    // resets the timer again.
                    status = EnemyPoisonBulletStatus.Anime1;
                    break;
                case EnemyPoisonBulletStatus.Anime1:
                    _delay = 1 / 3f;
                    bulletNode.sa.graph.visible = true;
                    // Starts fully transparent for the fade-in.
                    bulletNode.sa.skeleton.A = 0f;
                    break;
                case EnemyPoisonBulletStatus.Anime2:
                    // The middle phase takes effectTime minus both fades: an effectTime of 2 gives
                    // 1/3 + 4/3 + 1/3 = 2. Below 2/3, the phase ends on the first update.
                    _delay = bulletData.config.effectTime - 2 / 3f;
                    break;
                case EnemyPoisonBulletStatus.Anime3:
                    _delay = 1 / 3f;
                    break;
                case EnemyPoisonBulletStatus.Over:
                    deleteDirty();
                    break;
            }
        }
    }
    #endregion

    #region override methods
    protected override void prepareCreate()
    {
        base.prepareCreate();
    }

    public override void popNode()
    {
        base.popNode();

        bulletNode.SetPivot(0.5f, 1, true);
        bulletNode.sa.skeleton.A = 1f;
    }

    public override void popPrepare()
    {
        base.popPrepare();

        // MultiplyTime makes beginContact skip both the direct damage and the delete after a hit.
        damageType = DamageType.MultiplyTime;
    }

    public override void popExtraParts()
    {
        base.popExtraParts();

        status = EnemyPoisonBulletStatus.Prepare;
    }

    public override void pushExtraParts()
    {
        // Over marks the bullet for deletion even when a fade was cut short, and None then clears
        // the status so the next Prepare counts as a change.
        status = EnemyPoisonBulletStatus.Over;
        status = EnemyPoisonBulletStatus.None;
        
        base.pushExtraParts();
    }

    public override void enableUpdate(float dt)
    {
        base.enableUpdate(dt);

        if (status == EnemyPoisonBulletStatus.Anime1)
        {
            _currentDelay += dt;
            // Alpha follows progress: halfway through 1/3, it is 0.5.
            bulletNode.sa.skeleton.A = Mathf.Clamp01(_currentDelay / _delay);
            if (_currentDelay >= _delay)
            {
                status = EnemyPoisonBulletStatus.Anime2;
            }
        }
        else if (_status == EnemyPoisonBulletStatus.Anime2)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = EnemyPoisonBulletStatus.Anime3;
            }
        }
        else if (status == EnemyPoisonBulletStatus.Anime3)
        {
            _currentDelay += dt;
            bulletNode.sa.skeleton.A = Mathf.Clamp01(1f - _currentDelay / _delay);
            if (_currentDelay >= _delay)
            {
                status = EnemyPoisonBulletStatus.Over;
            }
        }
    }

    /// <summary>
    /// Empty, so the bullet stays where popNode placed it.
    /// </summary>
    protected override void updateNodePosition(float dt)
    {
    }
    #endregion
}

/// <summary>
/// A bullet that shows a warning, can snap to the hero's x while waiting, and starts moving only in
/// Attack; it keeps the base bounds checks.
/// </summary>
public class EnemyThornBullet : EnemyBullet
{
    #region properties
    public float _currentDelay;
    public float _delay;
    public float _warningDelay;
    #endregion

    #region control
    protected override float fixAngle
    {
        get
        {
            return 90;
        }
    }
    #endregion

    #region logic
    public EducationUI.WarningEffectNode effectNode { get; private set; }
    private EnemyThornBulletStatus _status;
    public EnemyThornBulletStatus status
    {
        get { return _status; }
        set
        {
            if (_status == value)
                return;

            _currentDelay = 0f;
            _status = value;

            if (_status == EnemyThornBulletStatus.Prepare)
            {
                if (bulletData.warningEffect)
                {
                    effectNode = mainNode.popWarningEffectNode();

                    mainNode.effectLayer.AddChild(effectNode);
                    effectNode.SetPivot(0.5f, 1, true);
                    effectNode.xy = new Vector2(
                        bulletData.warningEffectX, mainNode.effectLayer.height);
                    // No extra margin here: a count of 3, an interval of 100 and a width of 50
                    // give 250.
                    effectNode.width = (bulletData.config.bulletCount - 1) *
                                       bulletData.config.bulletInterval +
                                       bulletNode.width;
                }
                // Prepare and Anime together last warningTime: 1.5 gives about 0.83, then 2/3.
                _delay = Mathf.Max(bulletData.config.warningTime - _warningDelay, 0f);
            }
            else if (_status == EnemyThornBulletStatus.Anime)
            {
                if (effectNode != null)
                {
                    // Unlike the falling bullet, this one removes its warning as soon as Anime
                    // starts.
                    mainNode.pushWarningEffectNode(effectNode);
                    effectNode = null;
                }
                _delay = _warningDelay;
            }
            else if (_status == EnemyThornBulletStatus.Attack)
            {
                // none
            }
        }
    }
    #endregion

    #region override methods
    public override void popNode()
    {
        base.popNode();

        // Prepare reads this value, so it has to be set before status becomes Prepare.
        _warningDelay = 2f / 3f;

        // Moves the start down by half the node height from startPos.
        bulletNode.xy = startPos + new Vector2(0, bulletNode.height / 2);
    }

    public override void popExtraParts()
    {
        base.popExtraParts();

        status = EnemyThornBulletStatus.Prepare;
    }

    public override void pushExtraParts()
    {
        // Returns the warning node if the bullet is recycled before Anime has removed it.
        if (effectNode != null)
        {
            mainNode.pushWarningEffectNode(effectNode);
            effectNode = null;
        }

        status = EnemyThornBulletStatus.None;
        
        base.pushExtraParts();
    }

    public override void enableUpdate(float dt)
    {
        base.enableUpdate(dt);

        if (status == EnemyThornBulletStatus.Prepare)
        {
            _currentDelay += dt;
            if (bulletData.config.isFollow)
            {
                if (effectNode != null)
                {
                    effectNode.x = unitMgr.hero.node.x;
                }

                // Follows by snapping to the hero's x on each update, with no speed cap or offset.
                bulletNode.x = unitMgr.hero.node.x;
            }
            if (_currentDelay >= _delay)
            {
                status = EnemyThornBulletStatus.Anime;
            }
        }
        else if (_status == EnemyThornBulletStatus.Anime)
        {
            _currentDelay += dt;

            if (_currentDelay >= _delay)
            {
                status = EnemyThornBulletStatus.Attack;
            }
        }
    }

    protected override void updateNodePosition(float dt)
    {
        if (status != EnemyThornBulletStatus.Attack)
            return;

        base.updateNodePosition(dt);
    }
    #endregion
}
