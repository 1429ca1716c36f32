
/// <summary>
/// Counts the hero's attack preparations. Once the count reaches the skill's triggerCount, it
/// records skillData as negativeData, and a finished attack clears both. triggerNegative rolls
/// against skillValue for the enemy. On a hit it tries to stun the enemy, adds the skill as a
/// negative if the stun takes, and resets the count. Subclasses swap the check and the state
/// through checkTrigger and triggerNegetiveEffect.
/// </summary>
public class HeroWeaponSkill15 : HeroWeaponSkill
{
	public int currentCount { get; private set; }
	public WeaponInstanceSkillData negativeData { get; private set; }

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		hero.heroPrepareAttackEvent += Hero_HeroPrepareAttackEvent;
		hero.heroAttackEvent += Hero_HeroAttackEvent;
	}

	public override void update(float dt)
	{
		base.update(dt);
	}

	public override void stop()
	{
		hero.heroPrepareAttackEvent -= Hero_HeroPrepareAttackEvent;
		hero.heroAttackEvent -= Hero_HeroAttackEvent;
		reset();
		base.stop();
	}

	public override bool isDone()
	{
		return false;
	}

	public override bool triggerNegative(HealthUnit unit)
	{
		bool result = trigger(unit);
		if (result) reset();
		return result;
	}

	void Hero_HeroPrepareAttackEvent(Unit unit, float attackRate)
	{
		checkTriggerCount();
	}

	void Hero_HeroAttackEvent(Unit unit, float attackRate)
	{
		reset();
	}

	void checkTriggerCount()
	{
		currentCount++;
		if (currentCount >= skillData.skill.triggerCount)
		{
			prepare();
		}
	}

	void prepare()
	{
		// Only the first time the threshold is reached sets negativeData, and later preparations
		// leave it as it is.
		if (negativeData != null) return;
		negativeData = skillData;
	}

	protected virtual bool checkTrigger(Foe enemy)
	{
		return !enemy.enemyData.config.basic.unstunned && FloatConvert.toCCRandom01(1f) <= skillData.skillValue;
	}

	protected virtual bool triggerNegetiveEffect(Foe enemy)
	{
		bool result = enemy.enterStunState();
		if (result) enemy.addNegative(skillData.skill);
		return result;
	}

	bool trigger(HealthUnit u)
	{
		Foe enemy = u as Foe;
		bool result = checkTrigger(enemy);
		if (result) triggerNegetiveEffect(enemy);
		return result;
	}

	void reset()
	{
		negativeData = null;
		currentCount = 0;
	}
}
