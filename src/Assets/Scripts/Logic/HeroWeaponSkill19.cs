
/// <summary>
/// Adds the skill's effects to the hero's weapon data when started, and calls addWeaponEffect on
/// that weapon data when stopped.
/// </summary>
public class HeroWeaponSkill19 : HeroWeaponSkill
{
	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		hero.heroData.weaponData.addSkillEffect(skillData.skill.effects);
	}

	public override void update(float dt)
	{
		base.update(dt);
	}

	public override void stop()
	{
		hero.heroData.weaponData.addWeaponEffect();
		base.stop();
	}

	public override bool isDone()
	{
		return false;
	}
}
