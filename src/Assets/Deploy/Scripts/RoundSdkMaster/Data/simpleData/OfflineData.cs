/*
 * Tracks offline reward progress: it stores the chapter and NTP time of the last claim and derives
 * from them how much offline time has built up, capped by OfflineConfig.
 */
using System.Collections.Generic;
using UnityEngine;

public class OfflineData : UnitSimpleData<OfflineConfig>
{
    public int chapterId { get; private set; }
    public int lastRewardTime { get; private set; }

    public int rewardDuration
    {
        get
        {
            // Example: time 10000, lastRewardTime 4000 and maxTime 3600 give 3600; a
            // lastRewardTime in the future gives 0.
            return Mathf.Clamp(NTPManger.Instance.time - lastRewardTime, 0, config.maxTime);
        }
    }
    /// <summary>
    /// The comparison is strict, so a duration equal to minTime does not count.
    /// </summary>
    public bool hasReward { get { return rewardDuration > config.minTime; } }

    public List<ObjectKeyCount> rewardList { get { return config.getChapterRewards(chapterId); } }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        chapterId = 0;
        lastRewardTime = 0;
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        chapterId = DictionaryConvert.intValue(parameters, "chapterId");
        lastRewardTime = DictionaryConvert.intValue(parameters, "lastRewardTime");
    }

    public void startOffline()
    {
        // Claims only when no chapter or no time has been recorded yet, which sets the starting
        // chapter and time; otherwise the existing progress is kept.
        if (chapterId == 0)
        {
            claimReward();
        }
        else if (lastRewardTime == 0)
        {
            claimReward();
        }
        
    }

    public void claimReward()
    {
        chapterId = DataHandler<ChapterDataHandler>.Instance.dataRoot.chapterId;
        lastRewardTime = NTPManger.Instance.time;
    }

    public override Dictionary<string, object> toCacheData()
    {
        cacheData["lastRewardTime"] = lastRewardTime;
        cacheData["chapterId"] = chapterId;
        return base.toCacheData();
    }
}
