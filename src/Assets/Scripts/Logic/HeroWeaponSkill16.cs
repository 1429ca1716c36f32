
/// <summary>
/// Uses the count-and-roll cycle of HeroWeaponSkill15, but rejects enemies whose config marks them
/// unhitback. On success it uses the hit-back state instead of stun.
/// </summary>
public class HeroWeaponSkill16 : HeroWeaponSkill15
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

	protected override bool checkTrigger(Foe enemy)
	{
		return !enemy.enemyData.config.basic.unhitback && FloatConvert.toCCRandom01(1f) <= skillData.skillValue;
	}

	protected override bool triggerNegetiveEffect(Foe enemy)
	{
		bool result = enemy.enterHitBackState();
		if (result) enemy.addNegative(skillData.skill);
		return result;
	}
}
