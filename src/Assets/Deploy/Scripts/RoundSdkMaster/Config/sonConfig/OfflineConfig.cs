/*
 * Parses the offline reward settings: rate values, minimum and maximum times, an offlineCF factor,
 * a cost list resolved through CostDataHandler and per-chapter reward lists resolved through
 * RewardDataHandler. OfflineData reads minTime, maxTime and the chapter rewards from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class OfflineConfig
{
    public Dictionary<string, object> Config { get; private set; }

    public float gemRate { get; private set; }
    public float adsRate { get; private set; }
    public int minTime { get; private set; }
    public int maxTime { get; private set; }

    public float offlineCF { get; private set; }

    public List<ObjectKeyCount> costList { get; private set; }
    public Dictionary<int, List<ObjectKeyCount>> rewardList { get; private set; }

    public void reloadConfig(Dictionary< string, object> config)
    {
        Config = config;

        gemRate = DictionaryConvert.floatValue(Config, "gemRate");
        adsRate = DictionaryConvert.floatValue(Config, "adsRate");

        minTime = DictionaryConvert.intValue(Config, "minTime");
        maxTime = DictionaryConvert.intValue(Config, "maxTime");

        offlineCF = DictionaryConvert.floatValue(Config, "offlineCF");


        // Rebuilt on each reload. The key of every "rewards" entry becomes an int chapter key, and
        // that entry's rewardId is looked up in RewardDataHandler; two keys that convert to the
        // same int make Add throw.
        rewardList = new Dictionary<int, List<ObjectKeyCount>>();
        var tempRewards = DictionaryConvert.dictionaryValue(config, "rewards");
        foreach (var value in tempRewards)
        {
            var tempReward = ObjectConvert.toDictionary(value.Value);
            var rewardId = DictionaryConvert.intValue(tempReward, "rewardId");
            var tempList = ConfigHandler<RewardDataHandler>.Instance.GetRewardList(rewardId);
            rewardList.Add(ObjectConvert.toInt(value.Key), tempList);
        }

        costList = ConfigHandler<CostDataHandler>.Instance.GetCostList(DictionaryConvert.intValue(config, "costId"));
    }

    public List<ObjectKeyCount> getChapterRewards(int chapterId)
    {
        // Returns null for a chapter with no reward entry.
        return DictionaryConvert.objectValue(rewardList, chapterId, null as List<ObjectKeyCount>);
    }
}
