/*---------------------------------------------
 * Abstract:		game user data
 *---------------------------------------------*/
using System.Collections.Generic;

public class GameUserData : PlayerData
{
	public GameUserConfig config { get; private set; }
	
	public double exp { get; private set; }
	
	public int MaxUserLevel { get { return config.MaxUserLevel; } }
	
	/// <summary>
	/// Must run before UserAddExp or MaxUserLevel, which both read config.
	/// </summary>
	public void reloadConfig(Dictionary<string, object> config)
	{
		this.config =  new GameUserConfig(config);
	}

	public override void reloadData(Dictionary<string, object> data)
	{
		base.reloadData(data);

		exp = data.doubleValue("exp");
	}

	public void reloadLevelExp(int level, double exp)
	{
		userLevel = level;
		this.exp = exp;
	}

	/// <summary>
	/// Works on the caller's ref values, not on the stored userLevel and exp; false means nothing
	/// was applied because the table is empty or the level is already at the maximum. Each step
	/// uses the needExp of the current level, so each level up to MaxUserLevel-1 needs an entry:
	/// level 1, exp 30, needExp 100, addExp 150 gives level 2 with 80 carried into level 2's check.
	/// At MaxUserLevel the loop stops, exp stays 0 and any leftover is dropped.
	/// </summary>
	public bool UserAddExp(double addExp, ref int userLevel, ref double exp)
	{
		if (config.levelConfigs.Count == 0)
		{
			return false;
		}
		if (userLevel >= MaxUserLevel)
		{
			return false;
		}
		while (addExp > 0)
		{
			var nc = config.getUserLevelConfig(userLevel);
			if (exp + addExp >= nc.needExp)
			{
				userLevel = userLevel + 1;
				addExp = exp + addExp - nc.needExp;
				exp = 0;
			}
			else
			{
				exp = exp + addExp;
				addExp = 0;
			}
			if (userLevel >= MaxUserLevel)
			{
				break;
			}
		}
		return true;
	}
	
	public override Dictionary<string, object> toDictionary()
	{
		var ret = base.toDictionary();
		ret["exp"] = exp;
		return ret;
	}
}
