
/// <summary>
/// Raises the hero's extra max-health rate by the skill's increase on each kill, up to skillValue,
/// under the "weaponskill7" key. The running total is stored through saveValue, and it is read back
/// from value when the weapon data loads saved data.
/// </summary>
public class HeroWeaponSkill7 : HeroWeaponSkill
{
	public double powerupValue { get; private set; }

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		hero.killEnemyEvent += onKillEnemyEvent;
		powerupValue = 0;
		reloadValue();
		heroData.changeAdditionalHealthRate(powerupValue, false, false, "weaponskill7");
	}

	private void reloadValue()
	{
		if (weaponData.loadSaveData)
		{
			powerupValue = value;
			return;
		}
		saveValue(powerupValue);
	}

	public override void update(float dt)
	{
		base.update(dt);
	}

	public override void stop()
	{
		hero.killEnemyEvent -= onKillEnemyEvent;
		powerupValue = 0;
		heroData.changeAdditionalHealthRate(powerupValue, false, false, "weaponskill7");
		base.stop();
	}

	public override bool isDone()
	{
		return false;
	}

	void onKillEnemyEvent()
	{
		if (Mathd.isZero(skillData.skillValue - powerupValue))
		{
			return;
		}
		powerupValue += skillData.skill.increase;
		// Example: with increase 0.02 and skillValue 0.1, five kills reach the cap and later kills
		// return early.
		powerupValue = Mathd.Min(powerupValue, skillData.skillValue);
		saveValue(powerupValue);
		double realValue = heroData.changeAdditionalHealthRate(powerupValue, false, false, "weaponskill7");
		if (!Mathd.isZero(realValue))
		{
			triggerTextEffect(string.Format(Common.LocalizedStringForKey("血量上限+{0}"), ObjectConvert.toMPLString(Mathd.Round(realValue))), 0.7f, 1f, "heal");
		}
	}
}
