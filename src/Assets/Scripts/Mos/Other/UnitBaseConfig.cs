/*
 * Parses one numeric growth setting from a loosely typed dictionary and computes its value at a
 * given level. The constructor turns "base" and "baseExtra" into lists of UnitBaseRangeConfig and
 * "extra" into per-level doubles. rangeValue picks a clamped range and a clamped 0–1 position
 * inside it. getValue then combines the chosen base and growth with the per-level extras, added or
 * multiplied depending on calType. The caller supplies the base and growth, so choosing which
 * range and rate to use happens outside this class, for example in UnitValueConfig.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 数值基础配置：基础值(可配置多个范围按权重随机)、基础成长(同上)、每级成长值
/// 配置格式：{ "base": 数值 | [数值或{min,max,weight}...], "baseExtra": 同base, "extra": 数值 | [每级数值...] }
/// 计算方式 calType (UnitCalculate)：
///   EffectAddMultiply(3)       第n级 = base × baseExtra + Σ extra(i), i = 1..n-1
///   EffectMultiplyPow(4)       第n级 = base × baseExtra × Π extra(i), i = 1..n-1
///   EffectMultiplyPowExtra(11) 第n级 = base × Π (baseExtra × extra(i)), i = 1..n-1
/// extra(i) 取 extra 列表第 i 项，超出取最后一项
/// </summary>
public class UnitBaseConfig
{
    /// <summary>
    /// 计算方式
    /// </summary>
    public int calType { get; set; }

    /// <summary>
    /// 基础值范围
    /// </summary>
    public List<UnitBaseRangeConfig> baseValues { get; private set; }

    /// <summary>
    /// 基础成长范围
    /// </summary>
    public List<UnitBaseRangeConfig> baseExtraValues { get; private set; }

    /// <summary>
    /// 每级成长值
    /// </summary>
    public List<double> extraValues { get; private set; }

    /// <summary>
    /// 基础值(第一个范围的最小值)
    /// </summary>
    public double baseValue { get { return getBaseValue(0, 0f); } }

    /// <summary>
    /// 基础成长(第一个范围的最小值)
    /// </summary>
    public double baseExtra { get { return getBaseExtra(0, 0f); } }

    /// <summary>
    /// 第一级的成长值
    /// </summary>
    public double firstExtraValue { get { return extraValues.Count > 0 ? extraValues[0] : 0; } }

    /// <summary>
    /// Index of the last base range, or 0 when there are none; getMaxEffect pairs it with rate 1 to
    /// read the upper end of the last range.
    /// </summary>
    public int maxBaseIndex { get { return Math.Max(0, baseValues.Count - 1); } }

    public int maxBaseExtraIndex { get { return Math.Max(0, baseExtraValues.Count - 1); } }

    public UnitBaseConfig(Dictionary<string, object> parameters, int calType)
    {
        this.calType = calType;
        baseValues = rangeList(parameters, "base");
        baseExtraValues = rangeList(parameters, "baseExtra");
        extraValues = new List<double>();
        object extra = null;
        // extra may be a list of per-level numbers or a single number; a single number then
        // applies to every level, because extra(i) reuses the last entry.
        if (parameters != null && parameters.TryGetValue("extra", out extra) && extra != null)
        {
            List<object> list = extra as List<object>;
            if (list != null)
            {
                foreach (object item in list)
                {
                    extraValues.Add(ObjectConvert.toDouble(item));
                }
            }
            else
            {
                extraValues.Add(ObjectConvert.toDouble(extra));
            }
        }
    }

    static List<UnitBaseRangeConfig> rangeList(Dictionary<string, object> parameters, string key)
    {
        List<UnitBaseRangeConfig> ranges = new List<UnitBaseRangeConfig>();
        object value = null;
        // A missing or null key yields an empty list, which rangeValue later replaces with its
        // default: 0 for base, 1 for baseExtra.
        if (parameters == null || !parameters.TryGetValue(key, out value) || value == null)
        {
            return ranges;
        }
        List<object> list = value as List<object>;
        if (list == null)
        {
            list = new List<object>() { value };
        }
        foreach (object item in list)
        {
            UnitBaseRangeConfig range = new UnitBaseRangeConfig();
            Dictionary<string, object> dict = item as Dictionary<string, object>;
            if (dict != null)
            {
                range.initialize(dict);
            }
            else
            {
                double v = ObjectConvert.toDouble(item);
                // A plain number is passed as both bounds of its range.
                range.initializeByData(v, v);
            }
            ranges.Add(range);
        }
        return ranges;
    }

    /// <summary>
    /// 第index个基础值范围内，rate(0~1)处的值
    /// </summary>
    public double getBaseValue(int index, float rate)
    {
        return rangeValue(baseValues, index, rate, 0);
    }

    /// <summary>
    /// 第index个基础成长范围内，rate(0~1)处的值
    /// </summary>
    public double getBaseExtra(int index, float rate)
    {
        return rangeValue(baseExtraValues, index, rate, 1);
    }

    static double rangeValue(List<UnitBaseRangeConfig> ranges, int index, float rate, double defaultValue)
    {
        if (ranges.Count == 0)
        {
            return defaultValue;
        }
        // Index and rate are clamped. With three ranges, index 5 reads the third range, and rate
        // 1.4 is read as 1.
        UnitBaseRangeConfig range = ranges[Math.Min(Math.Max(index, 0), ranges.Count - 1)];
        return range.value(Math.Min(Math.Max(rate, 0f), 1f));
    }

    bool isAdd
    {
        get { return calType == UnitCalculate.EffectAddMultiply || calType == UnitCalculate.Add; }
    }

    double extra(int i)
    {
        if (extraValues.Count == 0)
        {
            // With no extra entries the step is the identity for the mode (0 when adding, 1 when
            // multiplying), so level does not change the value.
            return isAdd ? 0 : 1;
        }
        // i is 1-based, and entries past the end repeat the last one: extra [2,3] gives 2, 3, 3, 3
        // for i = 1..4.
        return extraValues[Math.Min(i - 1, extraValues.Count - 1)];
    }

    /// <summary>
    /// 前level级的成长累计：加法为和，乘法为积
    /// </summary>
    public double getExtraValue(int level)
    {
        // Starts at the identity for the mode, so a level of 0 or below returns 0 or 1 unchanged.
        double value = isAdd ? 0 : 1;
        for (int i = 1; i <= level; i++)
        {
            if (isAdd)
            {
                value += extra(i);
            }
            else
            {
                value *= extra(i);
            }
        }
        return value;
    }

    /// <summary>
    /// 第level级的数值(level小于1时为0)
    /// </summary>
    public double getValue(int level, double baseValue, double baseExtra)
    {
        if (level < 1)
        {
            return 0;
        }
        if (calType == UnitCalculate.EffectMultiplyPowExtra)
        {
            // baseExtra is applied once per step rather than once overall: base 10, baseExtra 1.5,
            // extra [2] at level 3 gives 10 × 3 × 3 = 90.
            double value = baseValue;
            for (int i = 1; i < level; i++)
            {
                value *= baseExtra * extra(i);
            }
            return value;
        }
        if (isAdd)
        {
            // Example: base 10, baseExtra 1, extra [2,3] at level 4 gives 10 + (2 + 3 + 3) = 18.
            return baseValue * baseExtra + getExtraValue(level - 1);
        }
        // Every calType other than the additive ones and EffectMultiplyPowExtra lands here; the
        // same inputs as above give 10 × 2 × 3 × 3 = 180.
        return baseValue * baseExtra * getExtraValue(level - 1);
    }
}
