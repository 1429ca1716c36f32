
/// <summary>
/// On start and on each health change, it removes the vampire powerup it added before. It adds
/// skillValue again while health divided by maxHealth is below the threshold, so threshold 0.3 with
/// 250 of 1000 health applies it. Stop removes it.
/// </summary>
public class HeroWeaponSkill6 : HeroWeaponSkill
{
	public double powerupValue { get; private set; }
	public WeaponSkillConfig skill { get; private set; }

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		powerupValue = 0;
		skill = skillData.skill;
		hero.heroData.changeHealthEvent += reloadHealth;
		reloadHealth(hero.heroData.health);
	}

	public override void update(float dt)
	{
		base.update(dt);
	}

	public override void stop()
	{
		hero.heroData.changeHealthEvent -= reloadHealth;
		resetAttack();
		base.stop();
	}

	public override bool isDone()
	{
		return false;
	}

	public void reloadHealth(double health)
	{
		resetAttack();
		if (hero.heroData.health / hero.heroData.maxHealth - skill.threshold < 0)
		{
			powerupValue = skillData.skillValue;
			hero.heroData.changeVampirePowerupRate(powerupValue);
		}
	}

	private void resetAttack()
	{
		hero.heroData.changeVampirePowerupRate(-powerupValue);
		powerupValue = 0;
	}
}
