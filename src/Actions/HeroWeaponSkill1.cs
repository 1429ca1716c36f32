/*
 * Grants the hero a critical bonus from this weapon skill on start and removes it on stop; isDone
 * is always false, so the bonus lasts until the skill is stopped.
 */
using UnityEngine;

public class HeroWeaponSkill1 : HeroWeaponSkill
{
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        hero.heroData.addCriticalByWeapon(weaponData, skillData);
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void stop()
    {
        hero.heroData.removeCriticalByWeapon(weaponData, skillData);

        base.stop();
    }

    public override bool isDone()
    {
        return false;
    }
}
