/*
 * Spawns a translucent copy of the hero that cycles attack animations and steps forward in short
 * bursts. The bullet's own graphic is hidden, and a pooled hero node with the source hero's skin
 * is attached to it. Prepare passes straight to Stay, which lasts the configured effect time, or
 * has no limit when that is zero. The hero node goes back to its pool in deleteNode.
 */
using UnityEngine;

public enum HeroShadowBulletStatus
{
    None,
    Prepare,
    Stay,
    StayOver,
    Over
}


public class HeroShadowBullet : HeroBullet
{
    private HeroShadowBulletStatus _status;
    private float _currentDelay;
    private float _delay;

    private int _aniIndex;
    private float _currentAniDelay;
    private float _aniDelay;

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

    /// <summary>
    /// 状态改变
    /// </summary>
    public HeroShadowBulletStatus status
    {
        get { return _status; }
        set
        {
            if (_status == value)
                return;
            _currentDelay = 0;
            _status = value;

            // Setting Prepare re-enters the setter with Stay, so Prepare never remains the current
            // status.
            if (_status == HeroShadowBulletStatus.Prepare)
                status = HeroShadowBulletStatus.Stay;
            else if (_status == HeroShadowBulletStatus.Stay)
                _delay = FloatConvert.isZero(bulletConfig.effectTime) ? float.MaxValue : bulletConfig.effectTime;
            else if (_status == HeroShadowBulletStatus.StayOver)
            {
            }
            else if (_status == HeroShadowBulletStatus.Over)
            {
                deleteDirty();
            }
        }
    }

    public EducationUI.HeroNode heroNode { get; private set; }

    protected override void createNode()
    {
        base.createNode();
        heroNode = mainNode.popHeroNode((sourceUnit as Hero).heroData);
        bulletNode.AddChild(heroNode);
        heroNode.SetPivot(0.5f, 1, true);
        heroNode.xy = new Vector2(bulletNode.size.x / 2, bulletNode.size.y);
    }
    public override void popPrepare()
    {
        base.popPrepare();

        damageType = DamageType.Multiply;
    }

    public override void popNode()
    {
        base.popNode();

        bulletNode.graph.visible = false;
        bulletNode.SetPivot(0.5f, 1, true);
        bulletNode.scaleX = sourceUnit.node.scaleX;

        heroNode.reloadSa();
        Hero hero = sourceUnit as Hero;

        heroNode.addHeroSkin(hero.heroNode.skinConfig);
        // Half alpha makes the copy translucent.
        heroNode.sa.Skeleton.A = 0.5f;

        _aniIndex = 0;
        _currentAniDelay = 0;
        heroNode.sa.setAnimation("atk1", false);
        _aniDelay = 0.3f;
    }

    public override void popExtraParts()
    {
        base.popExtraParts();

        status = HeroShadowBulletStatus.Prepare;
    }

    protected override void deleteNode()
    {
        mainNode.pushHeroNode(heroNode);
        heroNode = null;

        base.deleteNode();
    }

    public override void enableUpdate(float dt)
    {
        base.enableUpdate(dt);

        if (_status == HeroShadowBulletStatus.Stay)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroShadowBulletStatus.StayOver;
            }
        }

        _currentAniDelay += dt;
        if (_currentAniDelay >= _aniDelay)
        {
            // Every 0.3 seconds the next attack animation starts, cycling atk1 to atk4: index 1
            // gives atk2, index 3 gives atk4, and index 4 wraps to atk1.
            _aniIndex++;
            _currentAniDelay = 0;
            _aniDelay = 0.3f;
            heroNode.sa.setAnimation("atk"+(_aniIndex % 4+1), false);
        }
    }

    protected override void updateNodePosition(float dt)
    {
        // Moves only in the first 0.1 seconds of each 0.3-second animation slot and only in Stay,
        // giving a step-then-pause motion in the hero's facing direction. Speed 300 at dt 0.02
        // moves 6 units per frame.
        if (_currentAniDelay < 0.1f && status == HeroShadowBulletStatus.Stay)
            bulletNode.x += speed * dt * sourceUnit.node.scaleX;
    }

    public override void pushExtraParts()
    {
        // Resetting to None before base cleanup makes the next pop's Prepare a real change, since
        // the setter ignores equal values.
        status = HeroShadowBulletStatus.None;

        base.pushExtraParts();
    }
}
