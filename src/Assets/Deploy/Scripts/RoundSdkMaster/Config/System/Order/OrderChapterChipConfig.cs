/*
 * Describes one weighted chapter-chip order entry read from a config dictionary: a type tag from
 * OrderChapterChipType, a time, a count, a cost and a two-value cost offset range. OrderPoolConfig
 * builds a list of these from its "chapterChip" entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderChapterChipType
{
    public const string chipCurrent = "chipCurrent";
    public const string chipNext = "chipNext";
    public const string resourceContribution = "resourceContribution";
}


public class OrderChapterChipConfig: NSWeightObject
{
    public string type { get; private set; }
    public int time { get; private set; }
    public int count { get; private set; }

    public ObjectKeyCount cost { get; private set; }
    public List<float> costOffset { get; private set; }

    /// <summary>
    /// Index 0 is the minimum and index 1 the maximum, so costOffset must hold at least two values
    /// or these getters throw.
    /// </summary>
    public float minCostOffset { get { return costOffset[0]; } }
    public float maxCostOffset { get { return costOffset[1]; } }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        type = DictionaryConvert.stringValue(parameters, "type");
        time = DictionaryConvert.intValue(parameters, "time");
        count = DictionaryConvert.intValue(parameters, "count");

        cost = new ObjectKeyCount(DictionaryConvert.dictionaryValue(parameters, "cost"));
        costOffset = DictionaryConvert.floatListValue(parameters, "costOffset");
    }
}
