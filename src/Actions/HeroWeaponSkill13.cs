/*
 * Applies the skill value as an attack-rate factor while the hero is invincible. The factor is
 * removed when invincibility ends or the skill stops.
 */
using UnityEngine;
using Spine.Unity;

public class HeroWeaponSkill13 : HeroWeaponSkill
{
    public float changeValue { get; private set; }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        // Set before the first handler call, so that call's reset passes 1/1 = 1.
        changeValue = 1f;

        this.heroData.invincibleChangedEvent += new OnInvincibleChanged(invincibleChangedEvent);
        invincibleChangedEvent(this.heroData.invincible);
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void stop()
    {
        this.heroData.invincibleChangedEvent -= new OnInvincibleChanged(invincibleChangedEvent);
        reset();

        base.stop();
    }

    public override bool isDone()
    {
        return false;
    }

    void invincibleChangedEvent(bool inv)
    {
        // Resetting first stops repeated true events from stacking; with skill value 1.5, the
        // later reset passes 1/1.5 ≈ 0.667.
        reset();
        if (inv)
        {
            changeValue = skillData.skillValue;
            heroData.changeAttackRate(changeValue);
            triggerTextEffect(Common.LocalizedStringForKey("狂暴"), 0.7f, 1f, "heal");
        }
    }

    void reset()
    {
        heroData.changeAttackRate(1f / changeValue);
        changeValue = 1f;
    }
}
