/*
 * Describes one weighted object order inside a pool: what it rewards, what it costs and a
 * two-value cost offset range; OrderPoolConfig sets index to the entry's list position.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderObjectConfig : NSWeightObject
{
    public int index;
    public ObjectKeyCount reward { get; private set; }    //奖励
    public ObjectKeyCount cost { get; private set; }    //消耗
    public List<float> costOffset { get; private set; }   //消耗浮动
    /// <summary>
    /// Index 0 is the minimum and index 1 the maximum; a list shorter than two throws.
    /// </summary>
    public float minCostOffset { get { return costOffset[0]; } }
    public float maxCostOffset { get { return costOffset[1]; } }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        reward = new ObjectKeyCount(DictionaryConvert.dictionaryValue(parameters, "reward"));
        cost = new ObjectKeyCount(DictionaryConvert.dictionaryValue(parameters, "cost"));

        costOffset = DictionaryConvert.floatListValue(parameters, "costOffset");
    }

}
