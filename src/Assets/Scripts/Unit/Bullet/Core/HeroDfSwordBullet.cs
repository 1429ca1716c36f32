/*
 * Hero sword bullet that plays a randomly chosen animation and removes itself when it ends. It may
 * hit only after the Spine attack event, up to its configured count.
 */
using UnityEngine;


public class HeroDfSwordBullet : HeroBullet
{
    private bool _triggerContact;

    private float _currentDelay;
    private float _delay;

    public int currentCount { get; private set; }
    public int count { get; private set; }

    public override void popPrepare()
    {
        base.popPrepare();

        count = bulletData.count;
        currentCount = 0;

        _triggerContact = false;
    }

    public override void popNode()
    {
        base.popNode();
        bulletNode.SetPivot(0.5f, 1, true);

        bulletNode.sa.AnimationState.Event += AnimationStateEvent;
        // Appends a random index plus one to the animation name and keeps the returned length as
        // the lifetime.
        _delay = bulletNode.sa.setAnimation("book" + (IntConvert.toCCRandomIndex(3) + 1), false);

        _currentDelay = 0;
    }

    public override void popExtraParts()
    {
        base.popExtraParts();

        GameSoundManager.playSFX(CommonDefine.DongfengjianfaSFX, 1);
    }

    public override void enableUpdate(float dt)
    {
        base.enableUpdate(dt);

        _currentDelay += dt;
        if (_currentDelay >= _delay)
            deleteDirty();
    }

    public override void pushNode()
    {
        bulletNode.sa.AnimationState.Event -= AnimationStateEvent;

        base.pushNode();
    }

    /// <summary>
    /// Contacts are ignored until the attack event opens them, then allowed until currentCount
    /// reaches count, which beginContact raises per hit. With count 3, a fourth touching foe is not
    /// hit.
    /// </summary>
    protected override bool checkContact(Unit unit)
    {
        if (_triggerContact == false) return false;
        if (currentCount >= count) return false;
        return base.checkContact(unit);
    }

    public override void beginContact(Unit unit)
    {
        base.beginContact(unit);
        currentCount++;
    }

    void AnimationStateEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "event.atk.trigger")
        {
            _triggerContact = true;
        }
    }
}
