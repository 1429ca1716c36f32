/*
 * Base for skills granted by a weapon. It holds the weapon and the skill entry passed as "data"
 * and "skillData", reads and writes a saved number keyed by the skill's skillId on the weapon, and
 * forwards text effects to the hero tagged with the weapon's config id. resetElapsed reloads both
 * entries so a reused instance picks up new ones.
 */
using UnityEngine;
using System.Collections.Generic;
using EducationUI;

public class HeroWeaponSkill : HeroBaseSkill
{
    protected float _currentDelay;
    protected float _delay;

    public WeaponUIData weaponData { get; protected set; }
    public WeaponInstanceSkillData skillData { get; protected set; }
    public EducationUI.WeaponCountNode weaponNode { get; protected set; }

    /// <summary>
    /// Reads through to weaponData on each access; nothing is cached here.
    /// </summary>
    public double value { get { return weaponData.value(skillData.skillId); } }
    public void saveValue(double value)
    {
        weaponData.saveValue(skillData.skillId, value);
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        weaponData = parameters["data"] as WeaponUIData;
        skillData = parameters["skillData"] as WeaponInstanceSkillData;
    }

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

    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
        weaponData = parameters["data"] as WeaponUIData;
        skillData = parameters["skillData"] as WeaponInstanceSkillData;
    }

    public void triggerTextEffect(string text, float scale = 1.0f, float timeScale = 1.0f, string type = "heal")
    {
        hero.triggerTextEffect(text, scale, timeScale, type, weaponData.config.id);
    }
}
