/*
 * Extends the hero's invincibility powerup time by the skill value while active. It shows a text
 * when invincibility begins while powerup time is above zero.
 */
using UnityEngine;
using DG.Tweening;
using EducationUI;
using FairyGUI;

public class HeroWeaponSkill10 : HeroWeaponSkill
{
    public float powerupValue { get; private set; }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        hero.heroData.invincibleChangedEvent += new OnInvincibleChanged(HeroData_InvincibleChangedEvent);
        // Storing the amount lets stop subtract exactly what was added, for example +2 on start
        // and -2 on stop.
        powerupValue = skillData.skillValue;
        heroData.changeInvinciblePowerupTime(powerupValue);
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void stop()
    {
        hero.heroData.invincibleChangedEvent -= new OnInvincibleChanged(HeroData_InvincibleChangedEvent);
        heroData.changeInvinciblePowerupTime(-powerupValue);
        powerupValue = 0f;

        base.stop();
    }

    public override bool isDone()
    {
        return false;
    }

    void HeroData_InvincibleChangedEvent(bool invincible)
    {
        // Only a change to invincible with a positive powerup time shows the text; turning
        // invincibility off does nothing here.
        if (invincible && heroData.invinciblePowerupTime > 0f)
        {
            hero.triggerTextEffect(Common.LocalizedStringForKey("无敌延长"), 0.7f, 1f, "heal");
        }
    }
}
