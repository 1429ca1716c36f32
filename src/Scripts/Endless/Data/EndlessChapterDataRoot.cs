/*
 * Keeps the player's endless-mode progress: best chapter, stage index and stage id, battle and
 * rule counters, and an energy data object. reloadDataByData restores these and builds the energy
 * data with config.energy, so config must be set first. toCacheData writes them back under the
 * same keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessChapterDataRoot : UnitSimpleData<EndlessChapterConfigRoot>
{
    public int chapterId
    {
        get;
        private set;
    }

    public int stageIndex
    {
        get;
        private set;
    }

    public int stageId
    {
        get;
        private set;
    }

    public int battleCount
    {
        get;
        private set;
    }

    public int ruleCount
    {
        get;
        private set;
    }

    public bool canShowRule
    {
        get
        {
            // True only while the rule has been shown fewer than two times, that is for counts 0
            // and 1.
            return this.ruleCount < 2;
        }
    }

    public EndlessChapterEnergyData energyData
    {
        get;
        private set;
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        this.chapterId = DictionaryConvert.intValue(parameters, "chapterId");
        this.stageIndex = DictionaryConvert.intValue(parameters, "stageIndex");
        this.stageId = DictionaryConvert.intValue(parameters, "stageId");
        this.battleCount = DictionaryConvert.intValue(parameters, "battleCount");
        this.ruleCount = DictionaryConvert.intValue(parameters, "ruleCount");

        this.reloadEnergyData(parameters);
    }

    private void reloadEnergyData(Dictionary<string, object> parameters)
    {
        this.energyData = new EndlessChapterEnergyData();
        this.energyData.reloadData(DictionaryConvert.dictionaryValue(parameters, "energy"), this.config.energy);
    }

    /// <summary>
    /// Sets stageId directly, unlike gameOver, so it can also lower it.
    /// </summary>
    public void reloadStageId(int stage)
    {
        this.stageId = stage;
    }

    /// <summary>
    /// Forwards to the energy data's timer and returns its result.
    /// </summary>
    public bool updateByNtpTime(int ntpTime)
    {
        return this.energyData.updateTimeObject.updateByNtpTime(ntpTime);
    }

    public void gameStart()
    {
        this.battleCount++;
    }

    public void showRule()
    {
        this.ruleCount++;
    }

    public void gameOver(int chapterId, int stageIndex, int stageId)
    {
        // Chapter and stage index move together: a higher chapter replaces both, even with a lower
        // stage index, while the same chapter only raises the index. From chapter 2 index 5, a
        // result of chapter 3 index 1 stores 3 and 1, while chapter 2 index 3 changes nothing.
        if (chapterId > this.chapterId)
        {
            this.chapterId = chapterId;
            this.stageIndex = stageIndex;
        }
        else if (chapterId == this.chapterId && stageIndex > this.stageIndex)
        {
            this.stageIndex = stageIndex;
        }

        // stageId keeps its own maximum, independent of the chapter comparison.
        if (stageId > this.stageId)
        {
            this.stageId = stageId;
        }
    }

    public override Dictionary<string, object> toCacheData()
    {
        cacheData["chapterId"] = this.chapterId;
        cacheData["stageIndex"] = this.stageIndex;
        cacheData["stageId"] = this.stageId;
        cacheData["battleCount"] = this.battleCount;
        cacheData["ruleCount"] = this.ruleCount;
        cacheData["energy"] = this.energyData.toCacheData();

        // Fields are written into cacheData first, then the base method produces the returned
        // dictionary.
        return base.toCacheData();
    }
}
