/// <summary>
/// String constants for effect names, usable as keys into GoodEvilConfig.effectConfigs.
/// </summary>
public class GoodEvilEffect
{
	public const string criticalAttack = "criticalAttack";
	public const string increaseDamage = "increaseDamage";
	public const string increaseIron = "increaseIron";
	public const string increaseGold = "increaseGold";
	public const string vampireRate = "vampireRate";
}
