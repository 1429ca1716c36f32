/*
 * Parses one martial art's config: title, description, unlock contribution and unlock chapter,
 * with null or zero defaults.
 */
using System.Collections.Generic;

public class MartialConfig : UnitConfig
{
	/// <summary>
	/// Declares a single value entry named "effect". MartialData reads it back from config.values
	/// under that key and casts it to MartialEffectValueConfig.
	/// </summary>
	public static UnitValueType[] Types = new UnitValueType[] {
		new UnitValueType("effect",3,3,"MartialEffectValueConfig","UnitValueData")
	};

	public override UnitValueType[] types { get { return Types; } }

	public string title { get; private set; }
	public string desc { get; private set; }
	public double unlockContribution { get; private set; }
	public int unlockChapterId { get; private set; }

	public override void initialize (Dictionary<string, object> parameters)
	{
		base.initialize (parameters);
		this.title = DictionaryConvert.stringValue (parameters, "title",null);
		this.desc = DictionaryConvert.stringValue (parameters, "desc",null);
		this.unlockContribution = DictionaryConvert.doubleValue (parameters, "unlockContribution", 0);
		this.unlockChapterId = DictionaryConvert.intValue (parameters, "unlockChapterId", 0);
	}
}
