/*
 * Hero bullet that caches the source hero's weapon data on each pop for subclasses.
 */
using UnityEngine;


public class HeroWeaponBullet : HeroBullet
{
    public WeaponUIData weaponData { get; private set; }

    public override void popPrepare()
    {
        base.popPrepare();

        HeroData heroData = sourceData as HeroData;
        weaponData = heroData.weaponData;
    }
}
