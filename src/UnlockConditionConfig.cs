/*---------------------------------------------
 * Abstract:		system unlock config
 *---------------------------------------------*/
using System.Collections.Generic;

/// <summary>
/// Type is a flag set built from whichever condition keys the config contains.
/// </summary>
public class UnlockConditionConfig
{
	public Dictionary<string, object> Config { get; private set; }

	public int UnlockId { get; private set; }
	
	public UnlockConditionType Type { get; private set; }

	public int ChapterId { get; private set; }

	public int Level { get; private set; }

	public int Exp { get; private set; }

	/// <summary>
	/// {"chapterId":3,"exp":50,"level":4} gives ChapterId|LevelAndExp with Level 4 and Exp 50,
	/// while "level" without "exp" gives Level. Only Type is reset, so fields for absent keys keep
	/// values from an earlier reload.
	/// </summary>
	public void ReloadConfig(Dictionary<string, object> config)
	{
		Config = config;
		
		clearType();

		UnlockId = Config.intValue("unlockId");
		
		object value;
		if (Config.TryGetValue("chapterId", out value))
		{
			ChapterId = value.toInt();
			addType(UnlockConditionType.ChapterId);
		}
		if (Config.TryGetValue("exp", out value))
		{
			Level = Config.intValue("level");
			Exp = value.toInt();
			addType(UnlockConditionType.LevelAndExp);
		}
		else if (Config.TryGetValue("level", out value))
		{
			Level = value.toInt();
			addType(UnlockConditionType.Level);
		}
	}

	#region Parameter

	public void clearType()
	{
		Type = UnlockConditionType.None;
	}
	
	public void addType(UnlockConditionType type)
	{
		Type = Type | type;
	}

	public void removeType(UnlockConditionType type)
	{
		Type = Type & ~type;
	}

	public bool hasType(UnlockConditionType type)
	{
		// True when any bit of type is set, so a combined mask matches on any one of its flags.
		return (Type & type) != UnlockConditionType.None;
	}

	#endregion
}
