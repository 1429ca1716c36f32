/*
 * Ties a book skill to the hero's charge. Starting a charge spawns a HeroShadowBullet, cancelling
 * marks it Over, and finishing moves the hero to the bullet's x before marking it Over.
 * chargeUpgrade stays set for as long as the skill runs.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;

public class HeroBookSkill1007 : HeroBookSkill
{
    /// <summary>
    /// Bullet of the charge in progress, or null when none is pending; both end handlers return
    /// early on null.
    /// </summary>
    HeroShadowBullet _bullet;

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        this.hero.chargeUpgrade = true;
        this.hero.heroChargeStartEvent += new OnCustomAction(Hero_HeroChargeStartEvent);
        this.hero.heroChargeCancelEvent += new OnCustomAction(Hero_HeroChargeCancelEvent);
        this.hero.heroChargeStopEvent += new OnCustomAction(Hero_HeroChargeStopEvent);
    }

    public override void stop()
    {
        this.hero.heroChargeStartEvent -= new OnCustomAction(Hero_HeroChargeStartEvent);
        this.hero.heroChargeCancelEvent -= new OnCustomAction(Hero_HeroChargeCancelEvent);
        this.hero.heroChargeStopEvent -= new OnCustomAction(Hero_HeroChargeStopEvent);

        this.hero.chargeUpgrade = false;

        base.stop();
    }

    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
    }

    void Hero_HeroChargeStartEvent()
    {
        // Bullet damage scales by the config's attackRate times bookData.accRate, so 1.5 and 2
        // give 3.
        HeroBulletData bulletData = new HeroBulletData(this.bookData.config.shoot, hero, heroNode.xy, 0f, false, this.bookData.config.attackRate * this.bookData.accRate, false, false);
        bulletData.updateSource(1, this.bookData.config.id);
        _bullet = unitMgr.createHeroBullet(bulletData) as HeroShadowBullet;
    }

    void Hero_HeroChargeCancelEvent()
    {
        if (_bullet == null) return;
        _bullet.status = HeroShadowBulletStatus.Over;
        _bullet = null;
    }

    void Hero_HeroChargeStopEvent()
    {
        if (_bullet == null) return;
        // The bullet's x is read before its status changes and the reference is cleared.
        this.hero.movePositionX(_bullet.bulletNode.x);
        _bullet.status = HeroShadowBulletStatus.Over;
        _bullet = null;
    }
}
