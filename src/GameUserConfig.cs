/*---------------------------------------------
 * Abstract:		game user level config
 *---------------------------------------------*/
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the level table, giving the exp needed at this level and its reward id.
/// </summary>
public class UserLevelConfig
{
	public int level { get; private set; }
	
	public double needExp { get; private set; }

	public int rewardId { get; private set; }

	public UserLevelConfig(Dictionary<string, object> config)
	{
		level = config.intValue("level");
		needExp = config.doubleValue("needExp");
		rewardId = config.intValue("rewardId");
	}
}

/// <summary>
/// Indexes every entry under "levels" by its own level field rather than its outer key, and tracks
/// the highest level seen; an entry with a repeated level replaces the earlier one, and
/// MaxUserLevel stays 0 for an empty table.
/// </summary>
public class GameUserConfig
{
	public Dictionary<int, UserLevelConfig> levelConfigs { get; private set; }
	
	public int MaxUserLevel { get; private set; }
	
	public GameUserConfig(Dictionary<string, object> config)
	{
		levelConfigs = new Dictionary<int, UserLevelConfig>();
		var dict = config.dictionaryValue("levels");
		MaxUserLevel = 0;
		foreach (var item in dict)
		{
			var ulc = new UserLevelConfig(item.Value.toDictionary());
			levelConfigs[ulc.level] = ulc;
			MaxUserLevel = Mathf.Max(MaxUserLevel, ulc.level);
		}
	}

	public UserLevelConfig getUserLevelConfig(int level)
	{
		return levelConfigs.objectValue(level);
	}
}
