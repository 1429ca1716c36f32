/*
 * TaskWeightConfig is a weighted entry identified by id. TaskSelectConfig describes how tasks are
 * picked for one chapter: a fixed sequence of task ids plus a weighted random pool.
 */
using System.Collections.Generic;

public class TaskWeightConfig : NSWeightObject
{
    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        id = DictionaryConvert.intValue(parameters, "id");
    }
}

public class TaskSelectConfig : NSConfigObject
{
    public List<int> sequence { get; private set; }
    public List<TaskWeightConfig> random { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        // The id comes from "chapterId", so maps built from these configs are keyed by chapter.
        id = DictionaryConvert.intValue(parameters, "chapterId");
        sequence = DictionaryConvert.intListValue(parameters, "sequence");
        random = DictionaryConvert.objectListValue<TaskWeightConfig>(parameters, "random");
    }
}
