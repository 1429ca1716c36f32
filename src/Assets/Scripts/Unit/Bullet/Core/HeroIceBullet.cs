/*
 * Weapon bullet that freezes each hit foe still alive, for the shot's effect time.
 */
using UnityEngine;

public class HeroIceBullet : HeroWeaponBullet
{
    public override void beginContact(Unit unit)
    {
        base.beginContact(unit);
        Foe foe = unit as Foe;
        if (!foe.unitData.dead)
            foe.triggerFreezeEffect(weaponData.config.shoot.effectTime);
    }
}
