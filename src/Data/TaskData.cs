/*
 * Gives the task type strings, per-type defaults, per-task config and the root that loads and
 * links them. TaskConfigRoot.initialize first reads every table and the type list. It then calls
 * reloadTask on each category, which resolves its task groups, and on each task, which resolves
 * reward and cost ids and fills missing desc and pool from its type. Task configs that read a
 * reward, cost or type entry can therefore only use it after the root has finished initializing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class TaskType
{
    public const string adventure = "adventure";
    public const string killEnemy = "killEnemy";
    public const string killEnemyType = "killEnemyType";
    public const string useBook = "useBook";
    public const string killEnemyByBook = "killEnemyByBook";

    public const string noHurtPass = "noHurtPass";
    public const string evilSpiritPass = "evilSpiritPass";
    public const string noVampirePass = "noVampirePass";
    public const string invincibleDefense = "invincibleDefense";

    public const string killEnemyInSick = "killEnemyInSick";

    public const string avoid = "avoid";
    public const string vampire = "vampire";
    public const string critial = "critial";
    public const string dodge = "dodge";

    public const string combo = "combo";

    public const string normal = "normal";
    public const string gambling = "gambling";
}

public class TaskTypeConfig : NSConfigObject
{
    public string type { get; private set; }

    public string desc { get; private set; }

    public TaskAdventurePoolConfig adventurePool { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        id = DictionaryConvert.intValue(parameters, "id");
        type = DictionaryConvert.stringValue(parameters, "type");
        desc = DictionaryConvert.stringValue(parameters, "desc");
        var adventurePoolId = DictionaryConvert.intValue(parameters, "adventure", 0);
        adventurePool = MapFieldConvert.objectValue(DataHandler<TaskAdventureDataHandler>.Instance.configRoot.Config, adventurePoolId);
    }
}

public class TaskConfig : NSConfigObject
{
    public string type { get; private set; }

    /// <summary>
    /// Count is a double and is fed straight into the description format strings.
    /// </summary>
    public double count { get; private set; }

    public int param { get; private set; }

    public float floatParam { get; private set; }

    public TaskAdventurePoolConfig adventurePool { get; private set; }
    public TaskAdventurePoolConfig claimAdventurePool { get; private set; }

    public TaskAdventurePoolConfig exitAdventurePool { get; private set; }

    public string desc { get; private set; }

    public string category { get; private set; }

    public List<int> reward { get; private set; }

    public Dictionary<int, TaskRewardConfig> rewards { get; private set; }

    public List<TaskRewardConfig> rewardList { get; private set; }

    public List<int> cost { get; private set; }


    public Dictionary<int, TaskRewardConfig> costs { get; private set; }

    public List<TaskRewardConfig> costList { get; private set; }

    public TaskRewardConfig firstReward
    {
        get
        {
            if (rewardList.Count <= 0)
            {
                return null;
            }
            return rewardList[0];
        }
    }

    public TaskRewardConfig firstCost
    {
        get
        {
            if (costList.Count <= 0)
            {
                return null;
            }
            return costList[0];
        }
    }



    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        id = DictionaryConvert.intValue(parameters, "id");
        type = DictionaryConvert.stringValue(parameters, "type");
        count = DictionaryConvert.doubleValue(parameters, "count");
        param = DictionaryConvert.intValue(parameters, "param");
        floatParam = DictionaryConvert.floatValue(parameters, "floatParam");
        reward = DictionaryConvert.intListValue(parameters, "reward");
        // When "reward" is not a list, it is read as a single int that defaults to 1. A missing
        // key gives [1] and a plain 5 gives [5], so a task always has a reward id.
        if (reward.Count == 0)
        {
            reward.Add(DictionaryConvert.intValue(parameters, "reward", 1));
        }
        var adventurePoolId = DictionaryConvert.intValue(parameters, "adventure", 0);
        adventurePool = MapFieldConvert.objectValue(DataHandler<TaskAdventureDataHandler>.Instance.configRoot.Config, adventurePoolId);
        var claimAdventurePoolId = DictionaryConvert.intValue(parameters, "claimAdventure", 0);
        claimAdventurePool = MapFieldConvert.objectValue(DataHandler<TaskAdventureDataHandler>.Instance.configRoot.Config, claimAdventurePoolId);
        var exitAdventurePoolId = DictionaryConvert.intValue(parameters, "exitAdventure", 0);
        exitAdventurePool = MapFieldConvert.objectValue(DataHandler<TaskAdventureDataHandler>.Instance.configRoot.Config, exitAdventurePoolId);
        desc = DictionaryConvert.stringValue(parameters, "desc");
        // Defaults to "normal", matching TaskType.normal.
        category = DictionaryConvert.stringValue(parameters, "category", "normal");

        // The reward and cost maps stay empty until reloadTask, and rewardList and costList stay
        // null until then, so firstReward and firstCost need reloadTask first.
        rewards = new Dictionary<int, TaskRewardConfig>();
        cost = DictionaryConvert.intListValue(parameters, "cost");
        costs = new Dictionary<int, TaskRewardConfig>();
    }

    public void reloadTask(TaskConfigRoot configRoot)
    {
        rewards.Clear();
        foreach (var id in reward)
        {
            // The indexer throws when an id is missing from the root table. Repeated ids collapse
            // to one entry.
            rewards[id] = configRoot.reward[id];
        }
        rewardList = DictionaryConvert.getValuesList(rewards);

        costs.Clear();
        foreach (var id in cost)
        {
            costs[id] = configRoot.cost[id];
        }
        costList = DictionaryConvert.getValuesList(costs);

        // Only null values are replaced by the type's defaults, so an empty desc string read from
        // config stays as it is.
        var t = DictionaryConvert.objectValue(configRoot.taskType, type, default(TaskTypeConfig));
        if (t != null)
        {
            desc = desc ?? t.desc;
            adventurePool = adventurePool ?? t.adventurePool;
        }
    }

    /// <summary>
    /// Book types format the localized book title and then the count, while critial, dodge, vampire
    /// and invincibleDefense format only the count. Any other type returns the plain localized
    /// desc, so each desc string's placeholders must match its type.
    /// </summary>
    public string getDesc()
    {
        if (type == TaskType.killEnemyByBook)
        {
            // param holds the book id for book tasks.
            BookConfig bookConfig = DataHandler<BookDataHandler>.Instance.configRoot.getBookConfig(param);
            return string.Format(Common.LocalizedStringForKey(desc), Common.LocalizedStringForKey(bookConfig.objectConfig.Title), count);
        }
        if (type == TaskType.critial || type == TaskType.dodge || type == TaskType.vampire)
        {
            return string.Format(Common.LocalizedStringForKey(desc), count);
        }
        if (type == TaskType.useBook)
        {
            BookConfig bookConfig = DataHandler<BookDataHandler>.Instance.configRoot.getBookConfig(param);
            return string.Format(Common.LocalizedStringForKey(desc), Common.LocalizedStringForKey(bookConfig.objectConfig.Title), count);
        }
        if (type == TaskType.invincibleDefense)
        {
            return string.Format(Common.LocalizedStringForKey(desc), count);
        }
        return Common.LocalizedStringForKey(desc);
    }

}



public class TaskConfigRoot : NSConfigObject
{
	public Dictionary<int, TaskCategoryConfig> taskCategory { get; private set; }

    public Dictionary<int, TaskGroupConfig> taskGroup { get; private set; }

    public Dictionary<int, TaskConfig> task { get; private set; }

    public Dictionary<int, TaskRewardConfig> reward { get; private set; }

    public Dictionary<int, TaskRewardConfig> cost { get; private set; }

    public Dictionary<string, TaskTypeConfig> taskType { get; private set; }

    public TaskRewardConfig taskCost(int id)
    {
        return DictionaryConvert.objectValue(cost, id, default(TaskRewardConfig));
    }

    public TaskRewardConfig taskReward(int id)
    {
        return DictionaryConvert.objectValue(reward, id, default(TaskRewardConfig));
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        taskCategory = DictionaryConvert.objectDictValueByList<TaskCategoryConfig>(parameters, "taskCategory");
        taskGroup = DictionaryConvert.objectDictValueByList<TaskGroupConfig>(parameters, "taskGroup");
        task = DictionaryConvert.objectDictValueByList<TaskConfig>(parameters, "task");
        reward = DictionaryConvert.objectDictValueByList<TaskRewardConfig>(parameters, "reward");
        cost = DictionaryConvert.objectDictValueByList<TaskRewardConfig>(parameters, "cost");
        taskType = new Dictionary<string, TaskTypeConfig>();
        // A missing list leaves taskType empty. Entries are keyed by type string, so a later
        // duplicate overwrites an earlier one.
        var ps = DictionaryConvert.listValue<string, object>(parameters, "taskType", null);
        if (ps != null)
        foreach (var p in ps)
        {
            var para = ObjectConvert.toDictionary(p);
            var config = new TaskTypeConfig();
            config.initialize(para);
            taskType[config.type] = config;
        }

        // Linking runs last because reloadTask reads taskGroup, reward, cost and taskType from
        // this root.
        foreach (var kv in taskCategory)
        {
            kv.Value.reloadTask(this);
        }
        foreach (var kv in task)
        {
            kv.Value.reloadTask(this);
        }
    }
}
