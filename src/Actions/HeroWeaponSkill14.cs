/*
 * Cuts back damage taken by the hero by the skill value's share of the attack and shows a text
 * when it does.
 */
using UnityEngine;
using FairyGUI;

public class HeroWeaponSkill14 : HeroWeaponSkill
{

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void stop()
    {
        base.stop();
    }

    public override bool isDone()
    {
        return false;
    }

    public override void changeHealth(HealthObject healthObject)
    {
        base.changeHealth(healthObject);
        // Returns unless the change is both a hurt and back damage.
        if (!healthObject.isHurt || !healthObject.isBackDamage) return;

        // With realAttack 100 and skill value 0.3 the change is −30; with realChange −20, Min(−30,
        // 20) passes −30 to changeReal.
        double change = -healthObject.realAttack * skillData.skillValue;
        healthObject.changeAttack(change);
        healthObject.changeReal(Mathd.Min(change, -healthObject.realChange));
        triggerTextEffect(Common.LocalizedStringForKey("减伤"), 0.7f, 1f, "heal");
    }
}
