/*
 * Holds one roll for a UnitBaseConfig: which base range and growth range were picked, and the 0–1
 * position inside each. It is filled by a weighted random roll, from cached data, or directly.
 * toCacheData writes the same four keys that the dictionary initializer reads, so a cache round
 * trip keeps the roll.
 */
using System.Collections.Generic;

/// <summary>
/// 数值的随机结果：取第几个基础范围、范围内的比例，成长同理
/// </summary>
public class UnitBaseRangeData
{
    public int baseIndex { get; private set; }
    public float baseRate { get; private set; }
    public int baseExtraIndex { get; private set; }
    public float baseExtraRate { get; private set; }

    public void initialize(int baseIndex, float baseRate, int baseExtraIndex, float baseExtraRate)
    {
        this.baseIndex = baseIndex;
        this.baseRate = baseRate;
        this.baseExtraIndex = baseExtraIndex;
        this.baseExtraRate = baseExtraRate;
    }

    /// <summary>
    /// 按权重随机一个结果
    /// </summary>
    public void initialize(UnitBaseConfig config)
    {
        // An empty range list gives index 0, which rangeValue then treats as missing and answers
        // with its default.
        int index = config.baseValues.Count > 0 ? config.baseValues.IndexOf(ListConvert.getRandomOneByWeight(config.baseValues)) : 0;
        int extraIndex = config.baseExtraValues.Count > 0 ? config.baseExtraValues.IndexOf(ListConvert.getRandomOneByWeight(config.baseExtraValues)) : 0;
        initialize(index, FloatConvert.toCCRandom01(), extraIndex, FloatConvert.toCCRandom01());
    }

    /// <summary>
    /// 通过缓存数据初始化
    /// </summary>
    public void initialize(Dictionary<string, object> parameters)
    {
        initialize(DictionaryConvert.intValue(parameters, "baseIndex"), DictionaryConvert.floatValue(parameters, "baseRate"),
            DictionaryConvert.intValue(parameters, "baseExtraIndex"), DictionaryConvert.floatValue(parameters, "baseExtraRate"));
    }

    /// <summary>
    /// 重铸基础值
    /// </summary>
    public void setBase(int index, float rate)
    {
        // Only the base roll changes; the growth index and rate keep their current values.
        baseIndex = index;
        baseRate = rate;
    }

    public Dictionary<string, object> toCacheData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["baseIndex"] = baseIndex;
        data["baseRate"] = baseRate;
        data["baseExtraIndex"] = baseExtraIndex;
        data["baseExtraRate"] = baseExtraRate;
        return data;
    }
}
