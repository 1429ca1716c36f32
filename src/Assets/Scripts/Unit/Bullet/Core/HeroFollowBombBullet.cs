/*
 * Runs a hero bomb that arms, chases the nearest enemy, then explodes. Prepare lasts the arming
 * animation, and Follow moves the bomb horizontally toward its target for the configured effect
 * time. Over plays the explosion and removes the bullet when it ends. A contact during Follow
 * detonates it early, and damage is dealt only in Over, in the update window after the Spine
 * attack event. Position comes only from the Follow logic, because the base movement is replaced
 * with an empty method.
 */
using UnityEngine;

public enum HeroFollowBombBulletStatus
{
    None,
    Prepare,
    Follow,
    Stay,
    Over
}


public class HeroFollowBombBullet : HeroBullet
{
    public EducationUI.WarningEffectNode effectNode { get; private set; }

    private HeroFollowBombBulletStatus _status;
    private float _currentDelay;
    private float _delay;

    private float _currentCheckDelay;
    private float _checkDelay;

    private bool _canTriggerHurt;

    private Foe _targetFoe;

    HeroFollowBombBulletStatus status
    {
        get { return _status; }
        set
        {
            if (_status == value)
                return;
            _status = value;
            _currentDelay = 0;

            if (_status == HeroFollowBombBulletStatus.Prepare)
                _delay = bulletNode.sa.setAnimation("boom1", false);
            else if(_status == HeroFollowBombBulletStatus.Follow)
            {
                // A zero effect time means no time limit: float.MaxValue keeps Follow running
                // until a contact detonates the bomb.
                _delay = FloatConvert.isZero(bulletConfig.effectTime) ? float.MaxValue : bulletConfig.effectTime;
                // The target is picked once on entry. If it is missing or cannot be attacked, the
                // update retries at most once per second (_checkDelay).
                _targetFoe = (sourceUnit as Hero).findNearestTarget(node);
                _currentCheckDelay = 0;
                _checkDelay = 1f;

                bulletNode.sa.setAnimation("boom4", true);
            }
            else if (_status == HeroFollowBombBulletStatus.Stay)
            {
                _delay = bulletData.shoot.warningTime;
                bulletNode.sa.setAnimation("boom4", true);
                createWarning(0, bulletNode.width);
                playWarning();
            }
            else if (_status == HeroFollowBombBulletStatus.Over)
            {
                GameSoundManager.playSFX(CommonDefine.XianjingbaozhaSFX, 1f);
                _delay = bulletNode.sa.setAnimation("boom3", false);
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
        // Subscribed here and removed in pushNode, so each pooled use has one handler.
        bulletNode.sa.AnimationState.Event += AnimationEvent;
        // Starts facing the same way as the hero.
        bulletNode.scaleX = unitMgr.hero.node.scaleX;
    }

    public override void popExtraParts()
    {
        base.popExtraParts();

        GameSoundManager.playSFX(CommonDefine.BuzhixianjingSFX, 1f);
        status = HeroFollowBombBulletStatus.Prepare;
    }

    public override void enableUpdate(float dt)
    {
        base.enableUpdate(dt);

        // Clears the attack-event flag, so damage is allowed only until the next update after the
        // event.
        if (_canTriggerHurt)
            _canTriggerHurt = false;

        if (_status == HeroFollowBombBulletStatus.Prepare)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroFollowBombBulletStatus.Follow;
            }
        }
        else if(_status == HeroFollowBombBulletStatus.Follow)
        {
            // With no attackable target the bomb stands still and only the one-second retry timer
            // runs; the Follow time limit keeps counting either way.
            if (_targetFoe == null || _targetFoe.assailable == false)
            {
                _currentCheckDelay += dt;
                if(_currentCheckDelay >= _checkDelay)
                {
                    _targetFoe = (sourceUnit as Hero).findNearestTarget(node);
                    _currentCheckDelay = 0;
                }
            }
            else
            {
                // Faces the target and moves by speed times dt that way; speed 200 at dt 0.02
                // moves 4 units. A target exactly at the bomb's x counts as left, so the bomb
                // steps left.
                bulletNode.scaleX = _targetFoe.node.x > bulletNode.x ? 1 : -1;
                bulletNode.x += bulletNode.scaleX * speed * dt;
            }

            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroFollowBombBulletStatus.Over;
            }
        }
        else if (_status == HeroFollowBombBulletStatus.Stay)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroFollowBombBulletStatus.Over;
            }
        }
        else if (_status == HeroFollowBombBulletStatus.Over)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                deleteDirty();
            }
        }
    }

    /// <summary>
    /// Left empty so base movement does not move the bomb; Follow moves it directly.
    /// </summary>
    protected override void updateNodePosition(float dt)
    {
    }

    public override void pushNode()
    {
        deleteWarning();
        bulletNode.sa.AnimationState.Event -= AnimationEvent;

        base.pushNode();
    }

    public void createWarning(float animeTime, float width)
    {
        effectNode = mainNode.popWarningEffectNode();
        effectNode.page.selectedPage = "normal";
        mainNode.effectLayer.AddChild(effectNode);
        effectNode.SetPivot(0.5f, 1, true);
        effectNode.xy = new Vector2(bulletNode.x, mainNode.effectLayer.height);
        effectNode.width = width;
    }
    void playWarning()
    {
        effectNode.type.selectedPage = "blue";
        effectNode.showAni.Play(() => {
            effectNode.warningAni.Play();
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
    /// A contact in Follow switches to Over without damage. In Over a foe is hit only while the
    /// attack-event flag is set. Prepare and Stay ignore contacts.
    /// </summary>
    protected override bool checkContact(Unit unit)
    {
        if (base.checkContact(unit) == true)
        {

            if (status == HeroFollowBombBulletStatus.Follow)
            {
                status = HeroFollowBombBulletStatus.Over;
                return false;
            }
            else if (status == HeroFollowBombBulletStatus.Over)
            {
                return _canTriggerHurt;
            }
        }
        return false;
    }
}
