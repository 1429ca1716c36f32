
/// <summary>
/// Raises the hero's extra attack rate by the skill's increase on each critical hit, up to
/// skillValue, under the "weaponskill9" key. The running total is stored through saveValue and read
/// back from value when the weapon data loads saved data. Stop sets the rate to 0.
/// </summary>
public class HeroWeaponSkill9 : HeroWeaponSkill
{
	public double powerupValue { get; private set; }

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		heroData.triggerCriticalEvent += onCriticalTriggered;
		powerupValue = 0;
		reloadValue();
		heroData.changeAdditionalAttackRate(powerupValue, false, false, "weaponskill9");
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
		heroData.triggerCriticalEvent -= onCriticalTriggered;
		powerupValue = 0;
		heroData.changeAdditionalAttackRate(powerupValue, false, false, "weaponskill9");
		base.stop();
	}

	public override bool isDone()
	{
		return false;
	}

	void onCriticalTriggered()
	{
		if (Mathd.isZero(skillData.skillValue - powerupValue))
		{
			return;
		}
		powerupValue += skillData.skill.increase;
		// Example: with increase 0.05 and skillValue 0.2, four criticals reach the cap and later
		// ones return early.
		powerupValue = Mathd.Min(powerupValue, skillData.skillValue);
		saveValue(powerupValue);
		double realValue = heroData.changeAdditionalAttackRate(powerupValue, false, false, "weaponskill9");
		if (!Mathd.isZero(realValue))
		{
			triggerTextEffect(string.Format(Common.LocalizedStringForKey("攻击力+{0}"), ObjectConvert.toMPLString(Mathd.Round(realValue))), 0.7f, 1f, "heal");
		}
	}
}
