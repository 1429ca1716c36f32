/*
 * Parses a reward: a key and a count list, each count paired with the key as an ObjectKeyCount,
 * plus a second list built the same way from "count1".
 */
using System.Collections.Generic;

public class TaskRewardConfig : NSConfigObject
{
    public string key { get; private set; }
    public List<int> count { get; private set; }
    public List<ObjectKeyCount> keyCounts { get; private set; }
    public ObjectKeyCount keyCount { get { return keyCounts[0]; } }

    public List<ObjectKeyCount> keyCounts1 { get; private set; }
    public List<int> count1 { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        id = DictionaryConvert.intValue(parameters, "id");
        key = DictionaryConvert.stringValue(parameters, "key", null);

        count = DictionaryConvert.intListValue(parameters, "count");
        // When the list form gives no entries, the single "count" value is read instead. This
        // leaves count with at least one element, so keyCount's index 0 exists.
        if (count.Count == 0)
            count.Add(DictionaryConvert.intValue(parameters, "count"));

        keyCounts = new List<ObjectKeyCount>();
        foreach (var c in count)
            keyCounts.Add(new ObjectKeyCount(key, c));

        // count1 has no single-value fallback, so keyCounts1 can be empty.
        count1 = DictionaryConvert.intListValue(parameters, "count1");

        keyCounts1 = new List<ObjectKeyCount>();
        foreach (var c in count1)
            keyCounts1.Add(new ObjectKeyCount(key, c));
    }
}
