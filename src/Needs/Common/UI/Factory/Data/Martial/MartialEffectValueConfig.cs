/// <summary>
/// Lists the four effect keys that martial effects use: attack, defense, recovery and health.
/// </summary>
public class MartialEffectValueConfig : UnitValueConfig
{
	static string[] EffectKeys = new string[] {
		"attack",
		"defense",
		"recovery",
		"health"
	};

	public override string[] effectKeys { get { return MartialEffectValueConfig.EffectKeys; } }

}
