/*
 * Tracks one rank upload record. startRequest records a level start, level and level time and sets
 * update; stopRequest clears update. changePeriod moves the current values into the prev fields
 * and starts the new period from zero. All values persist through toCacheData.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankUploadData : UnitSimpleData<RankConfigRoot>
{
    public bool update { get; private set; }
    public int levelStart { get; private set; }
    public int level { get; private set; }
    public int levelTime { get; private set; }
    public int period { get; private set; }

    public int prevLevelStart { get; private set; }
    public int prevLevel { get; private set; }
    public int prevLevelTime { get; private set; }
    public int prevPeriod { get; private set; }

    /// <summary>
    /// Zeroes the current values but leaves the prev fields untouched.
    /// </summary>
    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();

        update = false;
        levelStart = 0;
        level = 0;
        levelTime = 0;
        period = 0;
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        update = DictionaryConvert.boolValue(parameters, "update");
        levelStart = DictionaryConvert.intValue(parameters, "levelStart");
        level = DictionaryConvert.intValue(parameters, "level");
        levelTime = DictionaryConvert.intValue(parameters, "levelTime");
        period = DictionaryConvert.intValue(parameters, "period");

        // Missing prev values fall back to the current ones just read, so data without prev keys
        // shows the previous period equal to the current one.
        prevLevelStart = DictionaryConvert.intValue(parameters, "prevLevelStart",levelStart);
        prevLevel = DictionaryConvert.intValue(parameters, "prevLevel", level);
        prevLevelTime = DictionaryConvert.intValue(parameters, "prevLevelTime", levelTime);
        prevPeriod = DictionaryConvert.intValue(parameters, "prevPeriod", period);
    }

    public override Dictionary<string, object> toCacheData()
    {
        cacheData["update"] = update;
        cacheData["levelStart"] = levelStart;
        cacheData["level"] = level;
        cacheData["levelTime"] = levelTime;
        cacheData["period"] = period;

        cacheData["prevLevelStart"] = prevLevelStart;
        cacheData["prevLevel"] = prevLevel;
        cacheData["prevLevelTime"] = prevLevelTime;
        cacheData["prevPeriod"] = prevPeriod;

        return base.toCacheData();
    }

    public void startRequest(int levelStart,int level,int levelTime)
    {
        update = true;
        this.levelStart = levelStart;
        this.level = level;
        this.levelTime = levelTime;
    }

    public void stopRequest()
    {
        update = false;
    }

    /// <summary>
    /// Returns false and changes nothing for the same period. In period 4 at level 7,
    /// changePeriod(5) stores prevPeriod 4 and prevLevel 7, zeroes the level and clears update; a
    /// second changePeriod(5) then returns false.
    /// </summary>
    public bool changePeriod(int period)
    {
        if (this.period == period)
            return false;

        prevLevelStart = levelStart;
        prevLevel = level;
        prevLevelTime = levelTime;
        prevPeriod = this.period;

        levelStart = 0;
        level = 0;
        levelTime = 0;
        this.period = period;
        update = false;

        return true;
    }
}
