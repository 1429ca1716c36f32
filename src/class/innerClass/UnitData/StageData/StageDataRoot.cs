/*
 * Saved battle session: the chapter and stage, the endless flag, period, check option, whether a
 * game is running, and two cache dictionaries for hero and chapter state. gameStart opens a
 * session, gameSave updates its position and caches during play, and gameOver closes it.
 * reloadDataByData and toCacheData move the same fields to and from a dictionary under matching
 * keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageDataRoot : UnitSimpleData<StageConfigRoot>
{
    public int chapterId { get; private set; }
    public int stageIndex { get; private set; }
    public bool endless { get; private set; }
    public BattleCheckOption option { get; private set; }
    public bool started { get; private set; }
    public Dictionary<string, object> heroCache { get; private set; }
    public Dictionary<string, object> chapterCache { get; private set; }
    public int period { get; private set; }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        chapterId = DictionaryConvert.intValue(parameters, "chapterId", 0);
        stageIndex = DictionaryConvert.intValue(parameters, "stageIndex", 0);
        endless = DictionaryConvert.boolValue(parameters, "endless", false);
        option = (BattleCheckOption)DictionaryConvert.intValue(parameters, "option", 0);
        started = DictionaryConvert.boolValue(parameters, "started", false);
        period = DictionaryConvert.intValue(parameters, "period", 0);
        heroCache = DictionaryConvert.dictionaryValue(parameters, "heroCache");
        // Missing caches become empty dictionaries, so later code such as the Clear calls in
        // gameOver has a dictionary to work on.
        if (heroCache == null)
        {
            heroCache = new Dictionary<string, object>();
        }
        chapterCache = DictionaryConvert.dictionaryValue(parameters, "chapterCache");
        if (chapterCache == null)
        {
            chapterCache = new Dictionary<string, object>();
        }
    }

    /// <summary>
    /// Stores the given cache dictionaries themselves, not copies, and resets the option to None.
    /// </summary>
    public void gameStart(int chapterId, int stageIndex, bool endless, int period, Dictionary<string, object> heroCache, Dictionary<string, object> chapterCache)
    {
        this.chapterId = chapterId;
        this.stageIndex = stageIndex;
        this.endless = endless;
        this.period = period;
        option = BattleCheckOption.None;
        started = true;
        this.heroCache = heroCache;
        this.chapterCache = chapterCache;
    }

    /// <summary>
    /// Leaves started, endless and period untouched; only the position, option and caches change.
    /// </summary>
    public void gameSave(int chapter, int stageIndex, BattleCheckOption option, Dictionary<string, object> heroCache, Dictionary<string, object> chapterCache)
    {
        this.chapterId = chapter;
        this.stageIndex = stageIndex;
        this.option = option;
        this.heroCache = heroCache;
        this.chapterCache = chapterCache;
    }

    public void gameOver()
    {
        started = false;
        option = BattleCheckOption.None;
        // Clears in place, so the dictionaries handed to gameStart or gameSave are emptied as
        // well.
        heroCache.Clear();
        chapterCache.Clear();
    }

    public override Dictionary<string, object> toCacheData()
    {
        cacheData["chapterId"] = chapterId;
        cacheData["stageIndex"] = stageIndex;
        cacheData["endless"] = endless;
        // The option is stored as its integer value, matching the int read in reloadDataByData.
        cacheData["option"] = (int)option;
        cacheData["period"] = period;
        cacheData["started"] = started;
        cacheData["heroCache"] = heroCache;
        cacheData["chapterCache"] = chapterCache;
        return base.toCacheData();
    }
}
