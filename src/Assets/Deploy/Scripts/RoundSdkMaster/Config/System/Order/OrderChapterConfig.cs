/*
 * Holds per-chapter order settings: a base gold amount with an offset range and a per-pool
 * OrderCountConfig map, and derives a randomised gold amount from them.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderChapterConfig: NSConfigObject
{
    public double gold { get; private set; }
    public List<int> goldOffset { get; private set; }

    public Dictionary<int, OrderCountConfig> countConfig { get; private set; }

    public int minGoldOffset { get { return goldOffset[0]; } }
    public int maxGoldOffset { get { return goldOffset[1]; } }

    public OrderCountConfig getCountConfig(int pool)
    {
        // Uses the indexer, so a pool id absent from the chapter's "pool" entry throws
        // KeyNotFoundException.
        return countConfig[pool];
    }


    /// <summary>
    /// Adds the minimum offset and IntConvert.toCCRandomIndex of the offset span to gold; with gold
    /// 100 and offsets [-5, 5] that is 100 - 5 + toCCRandomIndex(10).
    /// </summary>
    public double randomGoldCount { get { return gold + IntConvert.toCCRandomIndex(maxGoldOffset - minGoldOffset) + minGoldOffset; } }

    public override void initialize(string key, Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        id = ObjectConvert.toInt(key);
        gold = DictionaryConvert.doubleValue(parameters, "gold");
        goldOffset = DictionaryConvert.intListValue(parameters, "goldOffet");
        countConfig = DictionaryConvert.objectDictValueByDict<OrderCountConfig>(parameters, "pool");
    }

}
