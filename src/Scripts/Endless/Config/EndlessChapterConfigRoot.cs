/*
 * Holds the whole endless-mode configuration. The parameterized constructor parses one dictionary
 * into nested configs for book, rewards, adventure, energy, revive and pass rates. The chapter
 * layout reuses ChapterConfig, and getTotalStage and getPassedRate derive values from that layout
 * and from the passedRate bands. The parameterless constructor leaves every property null or zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessChapterConfigRoot
{
    public ChapterConfig chapterConfig
    {
        get;
        private set;
    }

    public float coefficient
    {
        get;
        private set;
    }

    public float costEnergy
    {
        get;
        private set;
    }

    public int bookInterval
    {
        get;
        private set;
    }

    public int bookCount
    {
        get;
        private set;
    }

    public int bookSelect
    {
        get;
        private set;
    }

    public int bookMax
    {
        get;
        private set;
    }

    public int bookAds
    {
        get;
        private set;
    }

    /// <summary>
    /// 解锁无尽章节需要的进度
    /// </summary>
    public int unlockChapterId
    {
        get;
        private set;
    }

    /// <summary>
    /// 跳出前经过的阶段加成
    /// </summary>
    public float prevSkipStage
    {
        get;
        private set;
    }

    /// <summary>
    /// 跳出阶段加成
    /// </summary>
    public int skipStage
    {
        get;
        private set;
    }

    /// <summary>
    /// 通关之后的奖励
    /// </summary>
    public ChapterRewardConfig overReward
    {
        get;
        private set;
    }

    /// <summary>
    /// 每若干章的奖励
    /// </summary>
    public List<ChapterRewardConfig> intervalReward
    {
        get;
        private set;
    }

    public List<EndlessAdventureConfig> adventure
    {
        get;
        private set;
    }

    public EndlessChapterEnergyConfig energy
    {
        get;
        private set;
    }

    public EndlessReviveConfig revive
    {
        get;
        private set;
    }

    public List<EndlessPassedRateConfig> passedRate
    {
        get;
        private set;
    }

    public EndlessChapterConfigRoot()
    {
    }

    /// <summary>
    /// This class has no base to initialize and reads everything in its constructor.
    /// </summary>
    public EndlessChapterConfigRoot(Dictionary<string, object> parameters)
    {
        this.coefficient = DictionaryConvert.floatValue(parameters, "coefficient");
        // costEnergy is read as an int and stored in a float property.
        this.costEnergy = DictionaryConvert.intValue(parameters, "costEnergy");

        // book and result are nested dictionaries whose keys are read into flat properties here.
        var book = DictionaryConvert.dictionaryValue(parameters, "book");
        this.bookInterval = DictionaryConvert.intValue(book, "interval");
        this.bookCount = DictionaryConvert.intValue(book, "count");
        this.bookSelect = DictionaryConvert.intValue(book, "select");
        this.bookMax = DictionaryConvert.intValue(book, "max");
        this.bookAds = DictionaryConvert.intValue(book, "ads");

        this.adventure = DictionaryConvert.objectListValue<EndlessAdventureConfig>(parameters, "adventure");

        this.unlockChapterId = DictionaryConvert.intValue(parameters, "unlockChapterId");

        var result = DictionaryConvert.dictionaryValue(parameters, "result");
        this.prevSkipStage = DictionaryConvert.floatValue(result, "prevSkipStage");
        this.skipStage = DictionaryConvert.intValue(result, "skipStage");

        this.overReward = new ChapterRewardConfig();
        this.overReward.initialize(DictionaryConvert.dictionaryValue(parameters, "over"));

        // The interval key holds a list of rewards, separate from bookInterval inside book.
        this.intervalReward = DictionaryConvert.objectListValue<ChapterRewardConfig>(parameters, "interval");

        this.chapterConfig = new ChapterConfig();
        // Initialized with the fixed key 1 rather than a real chapter id.
        this.chapterConfig.initialize("1", DictionaryConvert.dictionaryValue(parameters, "config"));

        this.energy = new EndlessChapterEnergyConfig(DictionaryConvert.dictionaryValue(parameters, "energy"));

        this.passedRate = DictionaryConvert.objectListValue<EndlessPassedRateConfig>(parameters, "passedRate");

        this.revive = new EndlessReviveConfig();
        this.revive.initialize(DictionaryConvert.dictionaryValue(parameters, "revive"));
    }

    /// <summary>
    /// Counts the stages in all chapters before chapterId, with every chapter having as many stages
    /// as the template. With 10 stage configs, chapter 3 gives 20 and chapter 1 gives 0.
    /// </summary>
    public int getTotalStage(int chapterId)
    {
        return (chapterId - 1) * this.chapterConfig.stageConfigs.Count;
    }

    /// <summary>
    /// Finds the first band whose minStage to maxStage range contains stageId and interpolates
    /// linearly from passedRateMin to passedRateMax, rounding up. Stages outside every band get the
    /// last band's max, so passedRate needs at least one entry.
    /// </summary>
    public int getPassedRate(int stageId)
    {
        EndlessPassedRateConfig passedRateConfig = null;
        foreach (var item in this.passedRate)
        {
            if (stageId >= item.minStage && stageId <= item.maxStage)
            {
                passedRateConfig = item;
                break;
            }
        }

        if (passedRateConfig == null)
        {
            return this.passedRate[this.passedRate.Count - 1].passedRateMax;
        }

        // The numerator is cast to float before dividing, so the fraction is not truncated. For
        // band 1 to 11 with rates 50 to 100, stage 6 gives 5/10*50+50 = 75 and stage 4 gives 65.
        return Mathf.CeilToInt((float)(stageId - passedRateConfig.minStage) / (passedRateConfig.maxStage - passedRateConfig.minStage) * (passedRateConfig.passedRateMax - passedRateConfig.passedRateMin) + passedRateConfig.passedRateMin);
    }
}
