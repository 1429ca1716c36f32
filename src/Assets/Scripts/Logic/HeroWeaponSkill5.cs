
/// <summary>
/// Every triggerCount hero attacks, it resets the counter and rolls against the skill's
/// probability. On success, a skillValue under 10 goes to triggerVampireRate and 10 or more goes to
/// triggerVampire, each passing 2 and the weapon id.
/// </summary>
public class HeroWeaponSkill5 : HeroWeaponSkill
{
	public int currentCount { get; private set; }

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		hero.heroAttackEvent += onHeroAttackEvent;
	}

	public override void update(float dt)
	{
		base.update(dt);
	}

	public override void stop()
	{
		hero.heroAttackEvent -= onHeroAttackEvent;
		base.stop();
	}

	public override bool isDone()
	{
		return false;
	}

	void onHeroAttackEvent(Unit target, float attackRate)
	{
		currentCount++;
		if (currentCount < skillData.skill.triggerCount) return;
		currentCount = 0;

		if (FloatConvert.toCCRandom01(1) <= skillData.skill.probability)
		{
			float value = skillData.skillValue;
			if (value < 10f)
			{
				hero.triggerVampireRate(value, 2, weaponData.config.id);
			}
			else
			{
				hero.triggerVampire(value, 2, weaponData.config.id);
			}
		}
	}
}
