/*
 * Holds a talent's level and turns it into a number through its config. The level comes from saved
 * data, or starts at zero when built from config, and toCacheData writes it back. getValue
 * multiplies baseValue by a compounding multiplier from baseExtra and adds a capped linear bonus
 * from extraValue. The last, current and next level helpers clamp the level before they pass it to
 * getValue.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class TalentData : UnitSimpleData<TalentConfig>
{
	public int id { get; private set; }

	public int level;

	/// <summary>
	/// Uses &gt;= rather than ==, so a saved level above config.maxLevel still counts as maxed.
	/// </summary>
	public bool isMaxLevel
	{
		get
		{
			return level >= config.maxLevel;
		}
	}

    public bool isUnlock
    {
        get
        {
            return level > 0;
        }
    }

	public double value
	{
		get
		{
			return getCurrentLevelValue();
		}
	}


	protected override void reloadDataByData(Dictionary<string, object> parameters)
	{
		base.reloadDataByData(parameters);
		id = DictionaryConvert.intValue(parameters, "id");
		level = DictionaryConvert.intValue(parameters, "level");
	}

	protected override void reloadDataByConfig()
	{
		base.reloadDataByConfig();
		id = config.id;
		level = 0;
	}

	public override Dictionary<string, object> toCacheData()
	{
		cacheData["id"] = id;
		cacheData["level"] = level;
		return base.toCacheData();
	}

    /// <summary>
    /// Multiplies the first min(count, level) factors of baseExtra, and for levels past the list it
    /// repeats the last factor. Example: with baseExtra [2, 3] and level 4, the result is 2*3 and
    /// then 3^2, so 54. Level 0 gives 1.
    /// </summary>
    public double getTotalExtra(int level)
    {
        double total = 1;
        for (var i = 0; i < Mathf.Min(config.baseExtra.Count, level); i++)
            total *= config.baseExtra[i];
        if (level > config.baseExtra.Count)
            total *= Mathd.Pow(config.baseExtra[config.baseExtra.Count - 1], level - config.baseExtra.Count);
        return total;
    }

	public double getValue(int level)
	{
		// Ids 1 and 2 use the level directly. Every other id is worth 0 at level 0 and shifts by
		// one, so its level 1 gives baseValue*1 + 0.
		if (id == 1 || id == 2)
		{
			return config.baseValue * getTotalExtra(level) + (config.extraValue * Mathf.Min(level, config.extraCount));
		}
		else
		{
			if (level == 0)
				return 0;
			else
				return config.baseValue * getTotalExtra(level - 1) + (config.extraValue * Mathf.Min(level - 1, config.extraCount));
		}
	}

	public double getLastLevelValue()
	{
		return getValue(Mathf.Max(0, level - 1));
	}

	public double getCurrentLevelValue()
	{
		return getValue(level);
	}

	public double getNextLevelValue()
	{
		// Clamped to maxLevel, so at max this equals the current value.
		return getValue(Mathf.Min(config.maxLevel, level + 1));
	}
}
