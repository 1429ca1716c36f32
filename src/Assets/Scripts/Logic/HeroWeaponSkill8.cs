
/// <summary>
/// Grants the weapon's dodge while the hero's health ratio is below the skill's threshold, and
/// shows dodge text when that dodge fires. Health changes act only when the ratio crosses the
/// threshold.
/// </summary>
public class HeroWeaponSkill8 : HeroWeaponSkill
{
	public double healthRate { get; private set; }
	public DodgeData dodgeData { get; private set; }

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		// Starting at 1 counts the previous state as above the threshold, so low health at start
		// adds the dodge.
		healthRate = 1;
		hero.heroData.changeHealthEvent += reloadHealth;
		hero.triggerDodgeEvent += Hero_TriggerDodgeEvent;
		reloadHealth(hero.heroData.health);
	}

	public override void update(float dt)
	{
		base.update(dt);
	}

	public override void stop()
	{
		hero.triggerDodgeEvent -= Hero_TriggerDodgeEvent;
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
		double value = hero.heroData.health / hero.heroData.maxHealth;
		bool last = healthRate - skillData.skill.threshold < 0;
		bool current = value - skillData.skill.threshold < 0;
		// Example with threshold 0.5: going from 0.6 to 0.4 adds the dodge, 0.4 to 0.3 does
		// nothing, and 0.3 to 0.7 removes it.
		if (last != current)
		{
			resetAttack();
			if (current)
			{
				dodgeData = hero.heroData.addDodgeByWeapon(weaponData, skillData);
			}
			healthRate = value;
		}
	}

	private void resetAttack()
	{
		hero.heroData.removeDodgeByWeapon(weaponData, skillData);
		dodgeData = null;
	}

	void Hero_TriggerDodgeEvent(DodgeData data)
	{
		if (data == dodgeData)
		{
			textObject.addText("dodging", Common.LocalizedStringForKey("我闪", true), 0.75f, weaponData.config.id);
		}
	}
}
