/*
 * Loads all buff entries from the "config" dictionary into a map keyed by id and into an array
 * sorted by ascending id, and reads buffInterval. getBuffConfig looks an entry up by id.
 */
using System;
using System.Collections.Generic;

public class BuffConfigRoot
{
    public Dictionary<int, BuffConfig> buffConfigs { get; private set; }
    public BuffConfig[] buffList { get; private set; }
    public int buffInterval { get; private set; }
    public BuffConfigRoot(Dictionary<string, object> config)
    {
        buffInterval = DictionaryConvert.intValue(config, "buffInterval");
        buffConfigs = DictionaryConvert.objectDictValueByDict<BuffConfig>(config, "config");
        List<BuffConfig> buffList = DictionaryConvert.getValuesList(buffConfigs);
        buffList.Sort(delegate (BuffConfig x, BuffConfig y) {
            return x.id.CompareTo(y.id);
        });
        this.buffList = buffList.ToArray();
    }

    public BuffConfig getBuffConfig(int buffId)
    {
        return DictionaryConvert.objectValue(buffConfigs, buffId);
    }
}
