/*
 * Holds the per-chapter state for picking the next task. sequenceIndex tracks how far
 * config.sequence has been used, and taskIds records the random draws already made. getTaskId
 * serves the sequence first, then draws by weight from the random pool, avoiding repeats until
 * every pool entry has been drawn. Both values are saved, while random is only scratch space
 * rebuilt on each draw.
 */
using System.Collections.Generic;

public class TaskSelectData : UnitSimpleData<TaskSelectConfig>
{
    public int id { get; private set; }
    public int sequenceIndex { get; private set; }
    public List<int> taskIds { get; private set; }

    public List<TaskWeightConfig> random { get; private set; }

    public override void initialize()
    {
        base.initialize();

        random = new List<TaskWeightConfig>();
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        id = DictionaryConvert.intValue(parameters, "id");
        sequenceIndex = DictionaryConvert.intValue(parameters, "sequenceIndex");
        taskIds = DictionaryConvert.intListValue(parameters, "taskIds");
    }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();

        id = config.id;
        sequenceIndex = 0;
        taskIds = new List<int>();
    }

    protected override void updateValue()
    {
        base.updateValue();
    }

    public int getTaskId()
    {
        // Falls through to random once the sequence is used up or empty. For example, with
        // sequence [4, 7], successive calls return 4, then 7, then random draws.
        if (sequenceIndex >= config.sequence.Count || config.sequence.Count == 0)
            return getRandomTaskIndex();
        return getSequenceTaskIndex();
    }

    /// <summary>
    /// Once the draw history is as long as the pool, it is cleared and a new round starts. For
    /// example, with pool {1, 2, 3}, three draws return each id once and the fourth call clears the
    /// history first.
    /// </summary>
    public int getRandomTaskIndex()
    {
        if (taskIds.Count >= config.random.Count)
            taskIds.Clear();
        random.Clear();
        foreach (var o in config.random)
        {
            if (!taskIds.Contains(o.id))
                random.Add(o);
        }

        // If every pool id is already in the history, the whole pool is used so there is still
        // something to draw from.
        if (random.Count == 0)
            random.AddRange(config.random);

        var configBase = ListConvert.getRandomOneByWeight(random, false);
        taskIds.Add(configBase.id);
        return configBase.id;
    }

    /// <summary>
    /// Returns the entry at the current index and then advances it, so the saved sequenceIndex
    /// always points at the next entry to serve.
    /// </summary>
    public int getSequenceTaskIndex()
    {
        var index = sequenceIndex;
        sequenceIndex += 1;
        return config.sequence[index];
    }

    public override Dictionary<string, object> toCacheData()
    {
        cacheData["id"] = id;
        cacheData["sequenceIndex"] = sequenceIndex;
        cacheData["taskIds"] = taskIds;
        return base.toCacheData();
    }
}
