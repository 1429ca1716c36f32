/*
 * Tracks one task's progress toward config.count, its status, how many times it has been
 * completed, and its reward states. The code uses status 0 after reset or prepare, 1 after
 * beginTask, and 2 after endTask. Progress only counts while status is not 0. endTask raises
 * completeCount when the target was reached. Rewards are merged from saved data and config the
 * same way as in the other data roots, and rewardDataList is rebuilt in updateValue.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskData : UnitSimpleData<TaskConfig>
{
    public int id { get; private set; }

    public int completeCount { get; private set; }
    public int status { get; private set; }

    public double currentCount { get; private set; }
    /// <summary>
    /// Rounds the gap and clamps it at zero. For example, with count 10, a currentCount of 7.6
    /// gives 2.4, which rounds to 2, and a currentCount of 12 gives -2, which is clamped to 0.
    /// </summary>
    public int remainCount { get { return Mathf.Max(0, Mathf.RoundToInt((float)(config.count - currentCount))); } }

    public bool complete { get { return currentCount >= config.count; } }
    /// <summary>
    /// True only while the task is running (status 1) and the target has been reached. After
    /// endTask sets status 2, this is false again.
    /// </summary>
    public bool canClaim { get { return status == 1 && complete; } }

    public Dictionary<int, TaskRewardData> rewardDatas { get; private set; }
    public List<TaskRewardData> rewardDataList { get; private set; }
    /// <summary>
    /// Reads index 0 of the list that updateValue builds, so it throws when the task has no
    /// rewards.
    /// </summary>
    public TaskRewardData firstReward { get { return rewardDataList[0]; } }

    /// <summary>
    /// Each of these returns the first list of the matching pool in the task config.
    /// </summary>
    public TaskAdventureListConfig adventureList { get { return config.adventurePool.List[0]; } }
    public TaskAdventureListConfig claimAdventureList { get { return config.claimAdventurePool.List[0]; } }
    public TaskAdventureListConfig exitAdventureList { get { return config.exitAdventurePool.List[0]; } }

    public override void initialize()
    {
        base.initialize();

        rewardDatas = new Dictionary<int, TaskRewardData>();
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        id = DictionaryConvert.intValue(parameters, "id");
        currentCount = DictionaryConvert.doubleValue(parameters, "currentCount");
        completeCount = DictionaryConvert.intValue(parameters, "completeCount");
        status = DictionaryConvert.intValue(parameters, "status");

        loadUserData(parameters, "reward", rewardDatas, config.rewards);
    }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();

        id = config.id;
        currentCount = 0;
        completeCount = 0;
        status = 0;

        loadUserData(null, "reward", rewardDatas, config.rewards);
    }

    protected override void updateValue()
    {
        base.updateValue();

        // Rebuilt from the dictionary values on every update, so the list follows reloads of
        // rewardDatas.
        rewardDataList = DictionaryConvert.getValuesList(rewardDatas);
    }

    /// <summary>
    /// Resets status and progress but keeps completeCount, then passes the chapter on to every
    /// reward.
    /// </summary>
    public void prepareTask(ChapterData chapterData)
    {
        status = 0;

        currentCount = 0;

        foreach (KeyValuePair<int, TaskRewardData> kvp in rewardDatas)
        {
            kvp.Value.prepareTask(chapterData);
        }
    }

    /// <summary>
    /// Calling it again while already begun does nothing.
    /// </summary>
    public void beginTask()
    {
        if (status == 1)
            return;

        status = 1;
    }

    /// <summary>
    /// The early return at status 2 means a second call cannot count the same completion twice. For
    /// example, with count 5 and currentCount 5, the first call adds 1 to completeCount and the
    /// second call adds nothing.
    /// </summary>
    public void endTask()
    {
        if (status == 2)
            return;

        if (complete)
            completeCount += 1;

        status = 2;
    }

    /// <summary>
    /// Counts in any status other than 0, but only when both the type string and the integer param
    /// match exactly. For example, with type "kill" and param 3, updateTask("kill", 2, 3) adds 2,
    /// while updateTask("kill", 2, 4) returns false.
    /// </summary>
    public bool updateTask(string key, double count = 1, int param = 0)
    {
        if (status == 0)
            return false;

        if (config.type == key)
        {
            if (config.param == param)
            {
                currentCount += count;
                Debug.LogFormat("update task>>>key: {0}, current: {1}, count: {2}, param: {3}", key, currentCount, count, param);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Counts only when the configured floatParam is strictly greater than the reported value. For
    /// example, a config value of 30 counts a report of 25 but not a report of 30.
    /// </summary>
    public bool updateTaskByFloat(string key, double count, float floatParam)
    {
        if (status == 0)
            return false;

        if (config.type == key)
        {
            if (config.floatParam > floatParam)
            {
                currentCount += count;
                Debug.LogFormat("updateByFloat task>>>key: {0}, current: {1}, count: {2}, floatParam: {3}", key, currentCount, count, floatParam);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Saved rewards with no matching config are dropped, and config rewards with no saved data get
    /// a fresh state. The merged map is then cached under key.
    /// </summary>
    private void loadUserData(Dictionary<string, object> parameters, string key, Dictionary<int, TaskRewardData> cds, Dictionary<int, TaskRewardConfig> ccs)
    {
        var userDict = DictionaryConvert.dictionaryValue(parameters, key, null);
        if (userDict != null)
        {
            foreach (var kvp in userDict)
            {
                var k = ObjectConvert.toInt(kvp.Key);
                TaskRewardConfig cc;
                if (ccs.TryGetValue(k, out cc))
                {
                    var cd = new TaskRewardData();
                    cd.reloadByData(ObjectConvert.toDictionary(kvp.Value), cc);
                    cds[cd.id] = cd;
                }
            }
        }

        foreach (var kvp in ccs)
        {
            TaskRewardData cd;
            if (!cds.TryGetValue(kvp.Key, out cd))
            {
                cd = new TaskRewardData();
                cd.reloadByConfig(kvp.Value);
                cds[cd.id] = cd;
            }
        }

        cacheUserData(key, cds);
    }

    public void cacheUserData(string key, Dictionary<int, TaskRewardData> cds)
    {
        var dict = new Dictionary<string, object>();
        foreach (var kvp in cds)
        {
            dict[kvp.Key.ToString()] = kvp.Value.toCacheData();
        }
        cacheData[key] = dict;
    }

    /// <summary>
    /// Writes the scalar fields and refreshes each reward's cacheData before the base serializes.
    /// </summary>
    public override Dictionary<string, object> toCacheData()
    {
        cacheData["id"] = id;
        cacheData["currentCount"] = currentCount;
        cacheData["completeCount"] = completeCount;
        cacheData["status"] = status;

        foreach (var kvp in rewardDatas)
        {
            kvp.Value.toCacheData();
        }

        return base.toCacheData();
    }
}
