/*
 * Reads the settings for rerolling a weapon's base value: weights for picking a sub-slot, how far
 * the window reaches down and up, and the number of sub-slots per slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponRecastBaseConfig : NSConfigObject {
    public List<int> weight { get; private set; }
    public int prev { get; private set; }
    public int next { get; private set; }
    public int split { get; private set; }
    /// <summary>
    /// 初始化
    /// </summary>
    public override void initialize(Dictionary<string, object> parameters) {
        base.initialize(parameters);
        weight = DictionaryConvert.intListValue(parameters, "weight");
        prev = DictionaryConvert.intValue(parameters, "prev");
        next = DictionaryConvert.intValue(parameters, "next");
        // split falls back to 3 when absent.
        split = DictionaryConvert.intValue(parameters, "split", 3);
    }
}
