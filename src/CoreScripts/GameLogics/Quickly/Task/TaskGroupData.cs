/*
 * Runs a group as a series of tasks, up to config.count of them. prepareTask resets the group and
 * picks a first task through the chapter's select data. beginTask moves Prepare to Begin, picks a
 * task if none is held, begins it and counts it. endTask ends the current task and clears it, and
 * moves to End once the count is reached; otherwise the group stays in Begin so the next beginTask
 * picks a new task. Only taskId is saved, not taskData, which is why TaskDataRoot.updateValue
 * calls reloadTask after loading.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// hasEnd compares with &gt;=, so End must remain the largest value.
/// </summary>
public class TaskGroupStatus
{
    public const int None = 0b_0000_0000;
    public const int Prepare = 0b_0000_0001;
    public const int Begin = 0b_0000_0010;
    public const int End = 0b_0000_0011;
}

public class TaskGroupData : UnitSimpleData<TaskGroupConfig>
{
    public int id { get; private set; }
    public int currentCount { get; private set; }
    public int taskId { get; private set; }
    public int status { get; private set; }

    public bool canClaim { get { return taskData != null && taskData.canClaim; } }
    public bool complete { get { return currentCount >= config.count; } }
    public bool hasEnd { get { return status >= TaskGroupStatus.End; } }
    /// <summary>
    /// Compares taskId with IC.NotFound, the value that reloadDataByConfig, prepareTask and endTask
    /// assign.
    /// </summary>
    public bool hasNoTask { get { return taskId == IC.NotFound; } }

    public int remainCount { get { return hasNoTask ? 0 : taskData.remainCount; } }
    /// <summary>
    /// Counts the tasks still to run in the group. For example, with count 5 and currentCount 2 the
    /// result is 3, and it never goes below 0.
    /// </summary>
    public int remainTaskCount { get { return Mathf.Max(0, config.count - currentCount); } }

    public TaskData taskData { get; private set; }
    public Dictionary<int, TaskSelectData> selectDatas { get; private set; }
    /// <summary>
    /// Falls back to entry 0 when the chapter has no entry of its own. If entry 0 is also missing,
    /// the indexer throws.
    /// </summary>
    public TaskSelectData selectData(int chapterId)
    {
        if (!selectDatas.ContainsKey(chapterId))
            return selectDatas[0];
        return selectDatas[chapterId];
    }

    public override void initialize()
    {
        base.initialize();

        selectDatas = new Dictionary<int, TaskSelectData>();
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        id = DictionaryConvert.intValue(parameters, "id");
        currentCount = DictionaryConvert.intValue(parameters, "currentCount");
        taskId = DictionaryConvert.intValue(parameters, "taskId");
        status = DictionaryConvert.intValue(parameters, "status");

        loadUserData(parameters, "select", selectDatas, config.select);
    }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();

        id = config.id;
        currentCount = 0;
        taskId = IC.NotFound;
        status = TaskGroupStatus.None;

        loadUserData(null, "select", selectDatas, config.select);
    }

    protected override void updateValue()
    {
        base.updateValue();
    }

    /// <summary>
    /// Only restores the reference from taskId and does not pick a task.
    /// </summary>
    public void reloadTask(TaskDataRoot dataRoot)
    {
        taskData = taskId == IC.NotFound ? null : dataRoot.task(taskId);
    }

    /// <summary>
    /// Does nothing while a task is held. Otherwise it takes the next id from the chapter's select
    /// data (sequence first, then weighted random), resolves it and calls prepareTask on it, which
    /// resets that task's progress.
    /// </summary>
    private void checkTask(TaskDataRoot dataRoot, ChapterData chapterData)
    {
        if (taskId != IC.NotFound)
            return;

        taskId = selectData(chapterData.id).getTaskId();
        taskData = dataRoot.task(taskId);
        taskData.prepareTask(chapterData);
    }

    /// <summary>
    /// Clearing taskId before checkTask forces a new pick even when a task was already held.
    /// </summary>
    public void prepareTask(TaskDataRoot dataRoot, ChapterData chapterData)
    {
        status = TaskGroupStatus.Prepare;
        taskId = IC.NotFound;
        currentCount = 0;

        checkTask(dataRoot, chapterData);
    }

    /// <summary>
    /// The second check also runs right after the transition, so one call can go from Prepare to a
    /// running task. For example, after prepareTask, the first call sets Begin, keeps the prepared
    /// task and sets currentCount to 1. Calls in None or End do nothing.
    /// </summary>
    public void beginTask(TaskDataRoot dataRoot, ChapterData chapterData)
    {
        if (status == TaskGroupStatus.Prepare)
            status = TaskGroupStatus.Begin;

        if (status == TaskGroupStatus.Begin)
        {
            checkTask(dataRoot, chapterData);

            taskData.beginTask();
            currentCount += 1;
        }
    }

    /// <summary>
    /// With count 3, the third endTask sees currentCount at 3 and sets End. Earlier calls leave the
    /// group in Begin with no task, so the next beginTask picks another.
    /// </summary>
    public void endTask()
    {
        if (status == TaskGroupStatus.Begin)
        {
            taskData.endTask();
            taskId = IC.NotFound;
            taskData = null;

            if (complete)
            {
                status = TaskGroupStatus.End;
            }
        }
    }

    /// <summary>
    /// Saved select states with no matching chapter config are dropped, and config chapters with no
    /// saved state get a fresh one.
    /// </summary>
    private void loadUserData(Dictionary<string, object> parameters, string key, Dictionary<int, TaskSelectData> cds, Dictionary<int, TaskSelectConfig> ccs)
    {
        var userDict = DictionaryConvert.dictionaryValue(parameters, key, null);
        if (userDict != null)
        {
            foreach (var kvp in userDict)
            {
                var k = ObjectConvert.toInt(kvp.Key);
                TaskSelectConfig cc;
                if (ccs.TryGetValue(k, out cc))
                {
                    var cd = new TaskSelectData();
                    cd.reloadByData(ObjectConvert.toDictionary(kvp.Value), cc);
                    cds[cd.id] = cd;
                }
            }
        }

        foreach (var kvp in ccs)
        {
            TaskSelectData cd;
            if (!cds.TryGetValue(kvp.Key, out cd))
            {
                cd = new TaskSelectData();
                cd.reloadByConfig(kvp.Value);
                cds[cd.id] = cd;
            }
        }

        cacheUserData(key, cds);
    }

    public void cacheUserData(string key, Dictionary<int, TaskSelectData> cds)
    {
        var dict = new Dictionary<string, object>();
        foreach (var kvp in cds)
        {
            dict[kvp.Key.ToString()] = kvp.Value.toCacheData();
        }
        cacheData[key] = dict;
    }

    /// <summary>
    /// taskData is not written here, only taskId, and reloadTask rebuilds the reference after a
    /// load.
    /// </summary>
    public override Dictionary<string, object> toCacheData()
    {
        cacheData["id"] = id;
        cacheData["currentCount"] = currentCount;
        cacheData["taskId"] = taskId;
        cacheData["status"] = status;

        foreach (var kvp in selectDatas)
        {
            kvp.Value.toCacheData();
        }

        return base.toCacheData();
    }
}
