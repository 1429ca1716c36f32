/*
 * Weapon bullet that also starts the weapon's damage-over-time on foes hit.
 */
using UnityEngine;

public class HeroFireBullet : HeroWeaponBullet
{
    public override void beginContact(Unit unit)
    {
        base.beginContact(unit);

        (unit as Foe).triggerDotEffect(weaponData.config.shoot.dot, sourceUnit);
    }
}
