/*
 * Root of the quick-task state, holding three maps: categories, groups and tasks. Each map is
 * merged from saved data and config under the keys "category2", "group2" and "task2". updateValue
 * builds categoryDataArray and has every group, both those reached through categories and those in
 * groupDatas, resolve its current TaskData from taskDatas through reloadTask(this). Red-point and
 * time updates fan out to the categories. initialize must run first because it creates the three
 * maps.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskDataRoot : UnitSimpleData<TaskConfigRoot>
{
    public Dictionary<int, TaskCategoryData> categoryDatas { get; private set; }
    public TaskCategoryData[] categoryDataArray { get; private set; }
    public Dictionary<int, TaskGroupData> groupDatas { get; private set; }
    public Dictionary<int, TaskData> taskDatas { get; private set; }

    /// <summary>
    /// These lookups throw KeyNotFoundException for unknown ids. Groups rely on task(id) when they
    /// resolve or pick tasks.
    /// </summary>
    public TaskCategoryData taskCategory(int id) { return categoryDatas[id]; }
    public TaskGroupData taskGroup(int id) { return groupDatas[id]; }
    public TaskData task(int id) { return taskDatas[id]; }
    /// <summary>
    /// Both of these pass straight through to the config root.
    /// </summary>
    public TaskRewardConfig taskCost(int id) { return config.taskCost(id); }
    public TaskRewardConfig taskReward(int id) { return config.taskReward(id); }

    /// <summary>
    /// Stops at the first category that reports a red point. With no categories, the result is
    /// false.
    /// </summary>
    public bool hasRedPoint
    {
        get
        {
            bool result = false;
            foreach (var kvp in categoryDatas)
            {
                if (kvp.Value.hasRedPoint)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
    }

    public override void initialize()
    {
        base.initialize();

        categoryDatas = new Dictionary<int, TaskCategoryData>();
        groupDatas = new Dictionary<int, TaskGroupData>();
        taskDatas = new Dictionary<int, TaskData>();
    }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();

        // Each map is loaded and cached on its own, so the order here does not affect the merge.
        // Group tasks are resolved later, in updateValue.
        loadCategoryData(null, "category2", categoryDatas, config.taskCategory);
        loadGroupData(null, "group2", groupDatas, config.taskGroup);
        loadTaskData(null, "task2", taskDatas, config.task);
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        loadCategoryData(parameters, "category2", categoryDatas, config.taskCategory);
        loadGroupData(parameters, "group2", groupDatas, config.taskGroup);
        loadTaskData(parameters, "task2", taskDatas, config.task);
    }

    /// <summary>
    /// reloadTask looks up taskDatas, so this depends on tasks having already been loaded by the
    /// reload above. Groups held inside categories and groups in the root map are both visited.
    /// </summary>
    protected override void updateValue()
    {
        base.updateValue();

        categoryDataArray = DictionaryConvert.getValues(categoryDatas);
        foreach (var cd in categoryDataArray)
        {
            foreach (var kvp in cd.groupDatas)
            {
                kvp.Value.reloadTask(this);
            }
        }
        foreach (var kvp in groupDatas)
        {
            kvp.Value.reloadTask(this);
        }
    }

    /// <summary>
    /// Every category, group and task rewrites its own cacheData before the root is serialized.
    /// </summary>
    public override Dictionary<string, object> toCacheData()
    {
        foreach (var kvp in categoryDatas)
        {
            kvp.Value.toCacheData();
        }
        foreach (var kvp in groupDatas)
        {
            kvp.Value.toCacheData();
        }
        foreach (var kvp in taskDatas)
        {
            kvp.Value.toCacheData();
        }
        return base.toCacheData();
    }

    /// <summary>
    /// Does not stop early, so every category receives the time even after one has returned true.
    /// The result is true if any category reported a change.
    /// </summary>
    public bool updateByNtpTime(int ntpTime)
    {
        var result = false;
        foreach (var kvp in categoryDatas)
        {
            if (kvp.Value.updateByNtpTime(ntpTime))
            {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Saved categories whose key is not in config are dropped, and config categories with no saved
    /// data get a fresh state. The merged map is cached under key in string-keyed form.
    /// </summary>
    private void loadCategoryData(Dictionary<string, object> parameters, string key, Dictionary<int, TaskCategoryData> cds, Dictionary<int, TaskCategoryConfig> ccs)
    {
        var userDict = DictionaryConvert.dictionaryValue(parameters, key, null);
        if (userDict != null)
        {
            foreach (var kvp in userDict)
            {
                var k = ObjectConvert.toInt(kvp.Key);

                TaskCategoryConfig cc;
                if (ccs.TryGetValue(k, out cc))
                {
                    var cd = new TaskCategoryData();
                    cd.reloadByData(ObjectConvert.toDictionary(kvp.Value), ccs[k]);
                    cds[cd.id] = cd;
                }
            }
        }

        foreach (var kvp in ccs)
        {
            TaskCategoryData cd;
            if (!cds.TryGetValue(kvp.Key, out cd))
            {
                cd = new TaskCategoryData();
                cd.reloadByConfig(kvp.Value);
                cds[cd.id] = cd;
            }
        }

        cacheCategoryData(key, cds);
    }

    /// <summary>
    /// Converts the keys to strings, and loadCategoryData parses them back with
    /// ObjectConvert.toInt.
    /// </summary>
    public void cacheCategoryData(string key, Dictionary<int, TaskCategoryData> cds)
    {
        var dict = new Dictionary<string, object>();
        foreach (var kvp in cds)
        {
            dict[kvp.Key.ToString()] = kvp.Value.toCacheData();
        }
        cacheData[key] = dict;
    }

    /// <summary>
    /// Follows the same merge as loadCategoryData, applied to group state.
    /// </summary>
    private void loadGroupData(Dictionary<string, object> parameters, string key, Dictionary<int, TaskGroupData> cds, Dictionary<int, TaskGroupConfig> ccs)
    {
        var userDict = DictionaryConvert.dictionaryValue(parameters, key, null);
        if (userDict != null)
        {
            foreach (var kvp in userDict)
            {
                var k = ObjectConvert.toInt(kvp.Key);

                TaskGroupConfig cc;
                if (ccs.TryGetValue(k, out cc))
                {
                    var cd = new TaskGroupData();
                    cd.reloadByData(ObjectConvert.toDictionary(kvp.Value), ccs[k]);
                    cds[cd.id] = cd;
                }
            }
        }

        foreach (var kvp in ccs)
        {
            TaskGroupData cd;
            if (!cds.TryGetValue(kvp.Key, out cd))
            {
                cd = new TaskGroupData();
                cd.reloadByConfig(kvp.Value);
                cds[cd.id] = cd;
            }
        }

        cacheGroupData(key, cds);
    }

    public void cacheGroupData(string key, Dictionary<int, TaskGroupData> cds)
    {
        var dict = new Dictionary<string, object>();
        foreach (var kvp in cds)
        {
            dict[kvp.Key.ToString()] = kvp.Value.toCacheData();
        }
        cacheData[key] = dict;
    }

    /// <summary>
    /// Follows the same merge, applied to task state. These TaskData objects are the ones that
    /// groups later look up by taskId.
    /// </summary>
    private void loadTaskData(Dictionary<string, object> parameters, string key, Dictionary<int, TaskData> cds, Dictionary<int, TaskConfig> ccs)
    {
        var userDict = DictionaryConvert.dictionaryValue(parameters, key, null);
        if (userDict != null)
        {
            foreach (var kvp in userDict)
            {
                var k = ObjectConvert.toInt(kvp.Key);
                TaskConfig cc;
                if (ccs.TryGetValue(k, out cc))
                {
                    var cd = new TaskData();
                    cd.reloadByData(ObjectConvert.toDictionary(kvp.Value), ccs[k]);
                    cds[cd.id] = cd;
                }
            }
        }

        foreach (var kvp in ccs)
        {
            TaskData cd;
            if (!cds.TryGetValue(kvp.Key, out cd))
            {
                cd = new TaskData();
                cd.reloadByConfig(kvp.Value);
                cds[cd.id] = cd;
            }
        }

        cacheTaskData(key, cds);
    }

    public void cacheTaskData(string key, Dictionary<int, TaskData> cds)
    {
        var dict = new Dictionary<string, object>();
        foreach (var kvp in cds)
        {
            dict[kvp.Key.ToString()] = kvp.Value.toCacheData();
        }
        cacheData[key] = dict;
    }
}
