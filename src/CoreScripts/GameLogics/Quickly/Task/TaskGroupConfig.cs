/*
 * Parses one task group's config: its id, name, the number of tasks it runs, and a select map
 * built from the "select" list.
 */
using System.Collections.Generic;

public class TaskGroupConfig : NSConfigObject
{
    public string name { get; private set; }
    public int count { get; private set; }
    public Dictionary<int, TaskSelectConfig> select { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        id = DictionaryConvert.intValue(parameters, "id");
        name = DictionaryConvert.stringValue(parameters, "name", null);
        count = DictionaryConvert.intValue(parameters, "count");
        // TaskSelectConfig takes its id from "chapterId", so this map is keyed by chapter id,
        // which TaskGroupData.selectData looks up.
        select = DictionaryConvert.objectDictValueByList<TaskSelectConfig>(parameters, "select");
    }
}
