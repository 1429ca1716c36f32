/*
 * Holds an id and one saved double for a book or combo. reloadByValue sets both directly, while
 * initialize(parameters) and toCacheData read and write them under the "id" and "value" keys.
 */
using System.Collections.Generic;

/// <summary>
/// 英雄书本(连击)状态数据：书本id、技能保存的数值
/// </summary>
public class HeroBookStateData : UnitCacheData
{
    /// <summary>
    /// 保存的数值
    /// </summary>
    public double value { get; private set; }

    public void reloadByValue(int id, double value)
    {
        this.id = id;
        this.value = value;
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        id = DictionaryConvert.intValue(parameters, "id");
        value = DictionaryConvert.doubleValue(parameters, "value");
    }

    public override Dictionary<string, object> toCacheData()
    {
        cacheData["id"] = id;
        cacheData["value"] = value;

        return base.toCacheData();
    }
}
