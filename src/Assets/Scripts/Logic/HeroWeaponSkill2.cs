
/// <summary>
/// Builds one DotConfig at start from the skill's value, interval and effect time. Then, on every
/// hero attack event, it applies that damage over time to the target with the hero as source.
/// </summary>
public class HeroWeaponSkill2 : HeroWeaponSkill
{
	public DotConfig dotConfig { get; private set; }

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		dotConfig = new DotConfig(skillData.skillValue, skillData.skill.interval, skillData.skill.effectTime);
		hero.heroOnAttackEvent += onHeroAttackEvent;
	}

	public override void update(float dt)
	{
		base.update(dt);
	}

	public override void stop()
	{
		hero.heroOnAttackEvent -= onHeroAttackEvent;
		base.stop();
	}

	public override bool isDone()
	{
		return false;
	}

	void onHeroAttackEvent(Foe target)
	{
		target.triggerDotEffect(dotConfig, hero);
	}
}
