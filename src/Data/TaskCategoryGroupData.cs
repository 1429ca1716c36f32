/*
 * Describes a category group: its config lists task group ids and three adventure pools that are
 * resolved at initialize, and its runtime data counts completions. TaskCategoryGroupData gets its
 * TaskGroupData objects from a TaskDataRoot in reloadTask. Until then its taskGroups is empty and
 * taskGroupArray is null. Beginning and ending delegate to the given task group, and endTask
 * raises completeCount once every group is complete.
 */
using UnityEngine;
using System.Collections.Generic;


public class TaskCategoryGroupConfig : NSConfigObject
{
	public List<int> taskGroup { get; private set; }

	public Dictionary<int, TaskGroupConfig> taskGroups { get; private set; }

    public TaskAdventurePoolConfig adventurePool { get; private set; }
    public TaskAdventurePoolConfig nextAdventurePool { get; private set; }
    public TaskAdventurePoolConfig claimAdventurePool { get; private set; }

	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);
		id = DictionaryConvert.intValue(parameters, "id");
		taskGroup = DictionaryConvert.intListValue(parameters, "taskGroup");
        var adventurePoolId = DictionaryConvert.intValue(parameters, "adventure", 0);
        // Pool ids default to 0 when absent. Pools are looked up right away in the adventure
        // handler's config, so that handler must be loaded before these configs.
        adventurePool = MapFieldConvert.objectValue(DataHandler<TaskAdventureDataHandler>.Instance.configRoot.Config, adventurePoolId);
        var nextAdventurePoolId = DictionaryConvert.intValue(parameters, "nextAdventure", 0);
        nextAdventurePool = MapFieldConvert.objectValue(DataHandler<TaskAdventureDataHandler>.Instance.configRoot.Config, nextAdventurePoolId);
        var claimAdventurePoolId = DictionaryConvert.intValue(parameters, "claimAdventure", 0);
        claimAdventurePool = MapFieldConvert.objectValue(DataHandler<TaskAdventureDataHandler>.Instance.configRoot.Config, claimAdventurePoolId);
		// Stays empty until reloadTask fills it.
		taskGroups = new Dictionary<int, TaskGroupConfig>();
	}

	public void reloadTask(TaskConfigRoot configRoot)
	{
		// Rebuilds the map in taskGroup order, silently skipping ids the root does not have.
		taskGroups.Clear();
		foreach (var id in taskGroup)
		{
			TaskGroupConfig config = null;
			if (configRoot.taskGroup.TryGetValue(id, out config))
			{
				taskGroups.Add(id, configRoot.taskGroup[id]);
			}
		}
	}
}

public class TaskCategoryGroupData : UnitSimpleData<TaskCategoryGroupConfig>
{
	public int id { get; private set; }

	public int completeCount { get; private set; }

	public Dictionary<int, TaskGroupData> taskGroups { get; private set; }

	public TaskGroupData[] taskGroupArray { get; private set; }

    /// <summary>
    /// These read the pool and its first list entry with no check, so a group without the matching
    /// pool cannot use them.
    /// </summary>
    public TaskAdventureListConfig adventureList { get { return config.adventurePool.List[0]; } }
    public TaskAdventureListConfig nextAdventureList { get { return config.nextAdventurePool.List[0]; } }
    public TaskAdventureListConfig claimAdventureList { get { return config.claimAdventurePool.List[0]; } }

    public int remainTaskCount
    {
        get
        {
            int counter = 0;
            foreach (var d in taskGroups)
            {
                if (d.Value.hasEnd)
                    continue;
                counter += 1;
            }
            return counter;
        }
    }

    /// <summary>
    /// True for an empty taskGroups, since no group blocks it.
    /// </summary>
    public bool allTaskEnd
    {
        get
        {
            var counter = true;
            foreach (var d in taskGroups)
            {
                if (d.Value.hasEnd)
                    continue;
                counter = false;
                break;
            }
            return counter;
        }
    }


	public override void initialize()
	{
		base.initialize();
		taskGroups = new Dictionary<int, TaskGroupData>();
	}

	protected override void reloadDataByData(Dictionary<string, object> parameters)
	{
		base.reloadDataByData(parameters);
		id = DictionaryConvert.intValue(parameters, "id");
		completeCount = DictionaryConvert.intValue(parameters, "completeCount");
	}

	protected override void reloadDataByConfig()
	{
		base.reloadDataByConfig();
		id = config.id;
		completeCount = 0;
	}

	protected override void updateValue()
	{
		base.updateValue();

	}

	public void reloadTask(TaskDataRoot dataRoot)
	{
		taskGroups.Clear();
		foreach (var id in config.taskGroup)
		{
			// Every configured id is stored, whatever dataRoot.taskGroup returns for it.
			taskGroups[id] = dataRoot.taskGroup(id);
		}
		// The array is rebuilt on every reload. TaskCategoryData.beginTaskGroupData iterates it,
		// so it relies on this having run.
		taskGroupArray = DictionaryConvert.getValues(taskGroups);
	}

	public void beginTask(TaskGroupData taskGroupData, TaskDataRoot dataRoot, ChapterData chapterData)
	{
		taskGroupData.beginTask(dataRoot, chapterData);
	}

	public void endTask(TaskGroupData taskGroupData)
	{
		taskGroupData.endTask();

		// Tests complete, while allTaskEnd tests hasEnd. completeCount rises on each endTask call
		// made while every group is complete.
		bool allEnd = true;
		foreach (var kv in taskGroups)
		{
			if (!kv.Value.complete)
			{
				allEnd = false;
				break;
			}
		}
		if (allEnd)
		{
			completeCount += 1;
		}
	}

	public override Dictionary<string, object> toCacheData()
	{
		cacheData["id"] = id;
		cacheData["completeCount"] = completeCount;
		return base.toCacheData();
	}
}
