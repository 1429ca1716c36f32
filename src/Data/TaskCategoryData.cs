/*
 * Defines the category ids and type strings, the per-chapter title config, the category config,
 * and TaskCategoryData, which holds a category's runtime state. A category starts Locked.
 * unlockTask only starts the refresh timer, and that timer's start event raises taskRefreshEvent.
 * prepareTask sets Prepare and picks a category group through the select data for the chapter.
 * beginTask moves to Begin and counts triggerCount. endTask sets End once every task group in the
 * chosen group has ended. Saved state goes through cacheData, and the nested group and select data
 * are rebuilt from saved entries and then completed from config.
 */
using UnityEngine;
using System.Collections.Generic;


public class TaskCategoryId
{
    public const int tavern = 1;
    public const int thoughCliff = 2;
}

public class TaskCategoryType
{
	public const string tavern = "tavern";
	public const string thoughCliff = "thoughCliff";
}

public class TaskCategoryTitleConfig : NSConfigObject
{
	public string name { get; private set; }

	public string desc { get; private set; }

	public string tips { get; private set; }
	
	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);
		// The id is read from "chapterId", so titleConfig finds an entry by its chapter.
		id = DictionaryConvert.intValue(parameters, "chapterId");
		name = DictionaryConvert.stringValue(parameters, "name");
		desc = DictionaryConvert.stringValue(parameters, "desc");
		tips = DictionaryConvert.stringValue(parameters, "tips");
	}
}

public class TaskCategoryConfig : NSConfigObject
{
	public string type { get; private set; }

	public int day { get; private set; }

	public int count { get; private set; }

	public Dictionary<int, TaskCategoryTitleConfig> title { get; private set; }

	public string name(int chapterId)
	{
		return titleConfig(chapterId).name;
	}

	public string desc(int chapterId)
	{
		return titleConfig(chapterId).desc;
	}

	public string tips(int chapterId)
	{
		return titleConfig(chapterId).tips;
	}

	/// <summary>
	/// Falls back to entry 0 when the chapter has no title of its own. If entry 0 is also absent,
	/// the dictionary indexer throws KeyNotFoundException.
	/// </summary>
	public TaskCategoryTitleConfig titleConfig(int chapterId)
	{
		if (!title.ContainsKey(chapterId))
			return title[0];
		return title[chapterId];
	}

	public Dictionary<int, TaskCategoryGroupConfig> task { get; private set; }
	public Dictionary<int, TaskSelectConfig> select { get; private set; }

	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);
		id = DictionaryConvert.intValue(parameters, "id");
		type = DictionaryConvert.stringValue(parameters, "type");
		day = DictionaryConvert.intValue(parameters, "day");
        count = DictionaryConvert.intValue(parameters, "count");
        title = DictionaryConvert.objectDictValueByList<TaskCategoryTitleConfig>(parameters, "title");
		task = DictionaryConvert.objectDictValueByList<TaskCategoryGroupConfig>(parameters, "task");
		select = DictionaryConvert.objectDictValueByList<TaskSelectConfig>(parameters, "select");
	}

	/// <summary>
	/// Links each category group to its task group configs. TaskConfigRoot.initialize calls this
	/// after every table is loaded.
	/// </summary>
	public void reloadTask(TaskConfigRoot configRoot)
	{
		foreach (var kv in task)
		{
			kv.Value.reloadTask(configRoot);
		}
	}
}

public class TaskCategoryStatus
{
	/// <summary>
	/// These values differ from TaskStatus, where Prepare is 0 and Begin is 1.
	/// </summary>
	public const int Lock = 0;
	public const int Prepare = 1;
	public const int Begin = 2;
	public const int End = 3;
}

public class TaskCategoryData : UnitSimpleData<TaskCategoryConfig>
{
	public int id { get; private set; }

	public int chapterId { get; private set; }

	public int triggerCount { get; private set; }

	public int categoryGroupId { get; private set; }

	public int status { get; private set; }

	public bool isNew { get; private set; }

	public Dictionary<int, TaskCategoryGroupData> groupDatas { get; private set; }

	public Dictionary<int, TaskSelectData> selectDatas { get; private set; }

    /// <summary>
    /// Uses the same chapter-then-0 fallback as TaskCategoryConfig.titleConfig.
    /// </summary>
    public TaskSelectData selectData(int chapterId)
    {
        if (!selectDatas.ContainsKey(chapterId))
            return selectDatas[0];
        return selectDatas[chapterId];
	}

	public UpdateTimeObject refreshTimeObject { get; private set; }

    public event OnTaskRefresh taskRefreshEvent;
    /// <summary>
    /// These follow the current chapterId, which reloadDataByConfig sets to 0, so a fresh category
    /// shows the fallback title.
    /// </summary>
    public string name { get { return config.name(chapterId); } }
    public string desc { get { return config.desc(chapterId); } }
    public string tips { get { return config.tips(chapterId); } }
	public TaskCategoryGroupData taskGroupData
	{
		get
		{
			// Gives the default (null) when categoryGroupId has no entry in groupDatas.
			return DictionaryConvert.objectValue(groupDatas, categoryGroupId, default(TaskCategoryGroupData));
		}
	}

    public TaskGroupData beginTaskGroupData
    {
        get
        {
            // No group is selected here, so taskGroupData would give nothing to iterate.
            if (categoryGroupId == IC.NotFound)
            {
                return null;
            }
            TaskGroupData counter = null;
            foreach (var d in taskGroupData.taskGroupArray)
            {
                // Returns the first task group in taskGroupArray order whose status equals
                // TaskCategoryStatus.Begin, or null when none does.
                if (d.status == TaskCategoryStatus.Begin)
                {
                    counter = d;
                    break;
                }
            }
            return counter;
        }
    }

    public int remainCount
    {
        get
        {
            var taskGroup = beginTaskGroupData;
            // The tavern category counts within the begun task group, while every other category
            // counts the task groups that have not ended. Both give 0 without a begun group.
            if (id == TaskCategoryId.tavern)
            {
                if (taskGroup == null)
                    return 0;
                return taskGroup.remainCount;
            }
            else
            {
                if (taskGroup == null)
                    return 0;
                return taskGroup.remainTaskCount;
            }
        }
    }

    public bool hasRedPoint
    {
        get
        {
            var taskGroup = beginTaskGroupData;
            // The red point shows when the begun group has something to claim, or while the
            // category is still flagged new.
            return (taskGroup != null && taskGroup.canClaim) || isNew;
        }
    }

	public override void initialize()
	{
		base.initialize();
		// The timer and both dictionaries are created only here, and the reload methods just fill
		// them, so initialize must run before either reload.
		refreshTimeObject = new UpdateTimeObject();
		refreshTimeObject.name = "TaskCategoryData";
		refreshTimeObject.startEvent += RefreshTimeObject_StartEvent;
		groupDatas = new Dictionary<int, TaskCategoryGroupData>();
		selectDatas = new Dictionary<int, TaskSelectData>();
	}

	void RefreshTimeObject_StartEvent()
	{
		if (taskRefreshEvent!=null)
		{
			taskRefreshEvent(this);
		}
	}

	protected override void reloadDataByData(Dictionary<string, object> parameters)
	{
		base.reloadDataByData(parameters);
		id = DictionaryConvert.intValue(parameters, "id");
		chapterId = DictionaryConvert.intValue(parameters, "chapterId");
		triggerCount = DictionaryConvert.intValue(parameters, "triggerCount");
		// The key is spelled "categroyGroupId" and must match the key in toCacheData. Changing
		// only one of them would lose the saved group on load.
		categoryGroupId = DictionaryConvert.intValue(parameters, "categroyGroupId");
		status = DictionaryConvert.intValue(parameters, "status");

		isNew = DictionaryConvert.boolValue(parameters, "isNew");

		// Saved entries are matched against config.task and config.select, so config must be set
		// before this runs.
		loadTaskData(parameters,"task",groupDatas,config.task);
		loadUserData(parameters, "select", selectDatas, config.select);

		refreshTimeObject.refreshDay = config.day;
		// Restores the saved target time. reloadDataByConfig leaves targetTime untouched.
		refreshTimeObject.targetTime = DictionaryConvert.intValue(parameters, "targetTime");
	}

	protected override void reloadDataByConfig()
	{
		base.reloadDataByConfig();
		id = config.id;
		chapterId = 0;
		triggerCount = 0;
		// NotFound marks that no category group is selected, which beginTaskGroupData checks.
		categoryGroupId = IC.NotFound;
		status = TaskCategoryStatus.Lock;
		isNew = false;
		// Null parameters make both loaders build every entry from config alone.
		loadTaskData(null, "task", groupDatas, config.task);
		loadUserData(null, "select", selectDatas, config.select);

		refreshTimeObject.refreshDay = config.day;
	}

	protected override void updateValue()
	{
		base.updateValue();
	}

	public bool updateByNtpTime(int ntpTime)
	{
		// Locked categories never advance their timer. Otherwise the result comes from the timer.
		if (status == TaskCategoryStatus.Lock)
			return false;
		return refreshTimeObject.updateByNtpTime(ntpTime);
	}

	public void setUnNew()
	{
		isNew = false;
	}

	/// <summary>
	/// Acts only while Locked and starts the timer. It does not change status itself.
	/// </summary>
	public void unlockTask(int chapterId)
	{
		if (status != TaskCategoryStatus.Lock)
			return;
		refreshTimeObject.start(true);
	}

	public void prepareTask(TaskDataRoot dataRoot, ChapterData chapterData)
	{
		status = TaskCategoryStatus.Prepare;
		isNew = true;
		chapterId = chapterData.id;
		// Picks the group through the chapter's select data, falling back to entry 0, and then
		// prepares every task group in that category group.
		categoryGroupId = selectData(chapterId).getTaskId();
		foreach (var kv in taskGroupData.taskGroups)
		{
			var taskGroup = kv.Value;
			taskGroup.prepareTask(dataRoot, chapterData);
		}
	}

	public void beginTask(TaskGroupData taskGroupData, TaskDataRoot dataRoot, ChapterData chapterData)
	{
		// Only a Prepare category becomes Begin, so triggerCount rises once per preparation. Later
		// calls while in Begin just forward. Calls in Lock or End do nothing.
		if (status == TaskCategoryStatus.Prepare)
		{
			triggerCount += 1;
			status = TaskCategoryStatus.Begin;
		}
		if (status == TaskCategoryStatus.Begin)
		{
			this.taskGroupData.beginTask(taskGroupData, dataRoot, chapterData);
		}
	}

	public void endTask(TaskGroupData taskGroupData)
	{
		if (status == TaskCategoryStatus.Begin)
		{
			this.taskGroupData.endTask(taskGroupData);
			// Ends the category only when every task group reports hasEnd. It then clears the
			// selection so beginTaskGroupData returns null.
			if (this.taskGroupData.allTaskEnd)
			{
				categoryGroupId = IC.NotFound;
				status = TaskCategoryStatus.End;
			}
		}
	}
		
	/// <summary>
	/// Saved entries whose ids exist in config are loaded from data, and saved ids unknown to
	/// config are dropped. Config entries with no saved entry are built fresh. cds is not cleared
	/// first, so entries from an earlier load stay unless they are overwritten. Every entry is
	/// stored under its own id.
	/// </summary>
	void loadTaskData(Dictionary<string, object> parameters, string key, Dictionary<int, TaskCategoryGroupData> cds, Dictionary<int, TaskCategoryGroupConfig> ccs)
	{
		var cds_ = DictionaryConvert.dictionaryValue(parameters, key, null);
		if (cds_ != null)
		{
			foreach (var kv in cds_)
			{
				int id = ObjectConvert.toInt(kv.Key);
				TaskCategoryGroupConfig cc = null;
				if (ccs.TryGetValue(id, out cc))
				{
					TaskCategoryGroupData cd = new TaskCategoryGroupData();
					cd.reloadByData(ObjectConvert.toDictionary(kv.Value), ccs[id]);
					cds[cd.id] = cd;
				}
            }
        }
		foreach (var kv in ccs)
		{
			TaskCategoryGroupData cd = null;
			if (!cds.TryGetValue(kv.Key, out cd))
			{
				cd = new TaskCategoryGroupData();
                cd.reloadByConfig(kv.Value);
                cds[cd.id] = cd;
			}
		}
		cacheTaskData(key, cds);
	}
		
	public void cacheTaskData(string key, Dictionary<int, TaskCategoryGroupData> cds)
	{
		// Builds a new nested dictionary that holds each child's cache under its id as a string,
		// such as "3", and replaces cacheData[key].
		var cacheData_ = new Dictionary<string, object>();
		foreach (var kv in cds)
		{
			var cd = kv.Value;
			cacheData_[kv.Key.ToString()] = cd.toCacheData();
		}
		cacheData[key] = cacheData_;
	}

	/// <summary>
	/// Same merge as loadTaskData, applied to the per-chapter select data.
	/// </summary>
	void loadUserData(Dictionary<string, object> parameters, string key, Dictionary<int, TaskSelectData> cds, Dictionary<int, TaskSelectConfig> ccs)
	{
		var cds_ = DictionaryConvert.dictionaryValue(parameters, key, null);
		if (cds_ != null)
		{
			foreach (var kv in cds_)
			{
				int id = ObjectConvert.toInt(kv.Key);
				TaskSelectConfig cc = null;
				if (ccs.TryGetValue(id, out cc))
				{
					TaskSelectData cd = new TaskSelectData();
					cd.reloadByData(ObjectConvert.toDictionary(kv.Value), ccs[id]);
					cds[cd.id] = cd;
				}
			}
		}
		foreach (var kv in ccs)
		{
			TaskSelectData cd = null;
			if (!cds.TryGetValue(kv.Key, out cd))
			{
				cd = new TaskSelectData();
				cd.reloadByConfig(kv.Value);
				cds[cd.id] = cd;
			}
		}
		cacheUserData(key, cds);
	}

	public void cacheUserData(string key, Dictionary<int, TaskSelectData> cds)
	{
		var cacheData_ = new Dictionary<string, object>();
		foreach (var kv in cds)
		{
			var cd = kv.Value;
			cacheData_[kv.Key.ToString()] = cd.toCacheData();
		}
		cacheData[key] = cacheData_;
	}

	public override Dictionary<string, object> toCacheData()
	{
		cacheData["id"] = id;
		cacheData["chapterId"] = chapterId;
		cacheData["triggerCount"] = triggerCount;
		cacheData["categroyGroupId"] = categoryGroupId;
		cacheData["status"] = status;

		cacheData["isNew"] = isNew;

		cacheData["targetTime"] = refreshTimeObject.targetTime;


		// Each child's toCacheData result is discarded, so the nested dictionaries placed by
		// cacheTaskData and cacheUserData are not replaced here.
		foreach (var kv in groupDatas)
		{
			var cd = kv.Value;
			cd.toCacheData();
		}

		foreach (var kv in selectDatas)
		{
			var cd = kv.Value;
			cd.toCacheData();
		}
		return base.toCacheData();
	}
}
