/*
 * Runs a trap-like hero bullet through Prepare, Stay and Over phases. Each phase is timed by a
 * shared counter against the Spine animation length or the warning time set on entering it.
 * Entering Stay shows a pooled warning marker at the bullet's x. A contact during Stay switches to
 * Over, which plays the explosion and releases the marker. Damage lands only during Over, in the
 * window after the Spine attack event fires, and the bullet removes itself once the explosion
 * animation ends.
 */
using UnityEngine;

public enum HeroBombBulletStatus
{
    None,
    Prepare,
    Stay,
    Over
}


public class HeroBombBullet : HeroBullet
{
    public EducationUI.WarningEffectNode effectNode { get; private set; }

    private HeroBombBulletStatus _status;
    private float _currentDelay;
    private float _delay;

    private bool _canTriggerHurt;

    /// <summary>
    /// Setting a new status resets the timer and loads that phase's length. In Prepare and Over it
    /// is the animation duration returned by setAnimation; in Stay it is the configured warning
    /// time.
    /// </summary>
    HeroBombBulletStatus status
    {
        get { return _status; }
        set
        {
            if (_status == value)
                return;
            _status = value;
            _currentDelay = 0;

            if (_status == HeroBombBulletStatus.Prepare)
                _delay = bulletNode.sa.setAnimation("boom1",false);
            else if (_status == HeroBombBulletStatus.Stay)
            {
                _delay = bulletData.shoot.warningTime;
                bulletNode.sa.setAnimation("boom2",true);
                createWarning(0,bulletNode.width);
                playWarning();
            }
            else if (_status == HeroBombBulletStatus.Over)
            {
                GameSoundManager.playSFX(CommonDefine.XianjingbaozhaSFX,1f);
                _delay = bulletNode.sa.setAnimation("boom3",false);
                deleteWarning();
            }
        }
    }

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

    public override void popPrepare()
    {
        base.popPrepare();

        _canTriggerHurt = false;
    }
    public override void popNode()
    {
        base.popNode();

        bulletNode.SetPivot(0.5f, 1, true);
        this.bulletType = BulletType.Box;
        // Paired with the unsubscribe in pushNode so reused nodes do not stack handlers.
        bulletNode.sa.AnimationState.Event += AnimationEvent;
        bulletNode.scaleX = unitMgr.hero.node.scaleX;
    }

    public override void popExtraParts()
    {
        base.popExtraParts();

        GameSoundManager.playSFX(CommonDefine.BuzhixianjingSFX,1f);
        status = HeroBombBulletStatus.Prepare;
    }

    public override void enableUpdate(float dt)
    {
        base.enableUpdate(dt);

        // Clears the flag raised by the Spine attack event, so a hurt window opened by one event
        // closes at the next update.
        if (_canTriggerHurt)
            _canTriggerHurt = false;

        if (_status == HeroBombBulletStatus.Prepare)
        {
            _currentDelay += dt;
            if(_currentDelay >= _delay)
            {
                status = HeroBombBulletStatus.Stay;
            }
        }
        else if (_status == HeroBombBulletStatus.Stay)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBombBulletStatus.Over;
            }
        }
        else if(_status == HeroBombBulletStatus.Over)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                deleteDirty();
            }
        }
    }

    public override void pushNode()
    {
        deleteWarning();
        bulletNode.sa.AnimationState.Event -= AnimationEvent;

        base.pushNode();
    }

    public void createWarning(float animeTime,float width)
    {
        effectNode = mainNode.popWarningEffectNode();
        effectNode.page.selectedPage = "normal";
        mainNode.effectLayer.AddChild(effectNode);
        effectNode.SetPivot(0.5f,1,true);
        effectNode.xy = new Vector2(bulletNode.x,mainNode.effectLayer.height);
        effectNode.width = width;
    }
    void playWarning()
    {
        effectNode.type.selectedPage = "blue";
        var node = effectNode;
        // Chains the warning loop after the show animation. The captured-node check skips the loop
        // if the marker was released or replaced meanwhile.
        node.showAni.Play(() => {
            if (effectNode == node)
                node.warningAni.Play();
        });
    }
    public void deleteWarning()
    {
        if (effectNode != null)
        {
            mainNode.pushWarningEffectNode(effectNode);
            effectNode = null;
        }
    }

    void AnimationEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "event.atk.trigger")
        {
            _canTriggerHurt = true;
        }
    }

    /// <summary>
    /// During Stay a contact only detonates the trap and deals no damage. During Over damage
    /// applies only while the attack-event flag is up. In Prepare or None nothing is hit.
    /// </summary>
    protected override bool checkContact(Unit unit)
    {
        if (base.checkContact(unit) == true)
        {

            if(status == HeroBombBulletStatus.Stay)
            {
                status = HeroBombBulletStatus.Over;
                return false;
            }
            else if(status == HeroBombBulletStatus.Over)
            {
                return _canTriggerHurt;
            }
        }
        return false;
    }
}
