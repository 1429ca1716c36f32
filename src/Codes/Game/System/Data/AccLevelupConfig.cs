/*
 * Reads the level-up section: a max level defaulting to 1, a cost curve evaluated with
 * EffectMultiplyPow, and a list of success rates. getCost evaluates the curve at a level from its
 * base value and base extra.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 配饰升级配置：最高等级、每级消耗(UnitBaseConfig)、每级成功率(列表，超出取最后一项)
/// </summary>
public class AccLevelupConfig : NSObject
{
    public int maxLevel { get; private set; }

    public UnitBaseConfig cost { get; private set; }

    public List<double> succRates { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        maxLevel = DictionaryConvert.intValue(parameters, "maxLevel", 1);
        cost = new UnitBaseConfig(DictionaryConvert.dictionaryValue(parameters, "cost"), UnitCalculate.EffectMultiplyPow);
        succRates = DictionaryConvert.doubleListValue(parameters, "succRate");
    }

    /// <summary>
    /// level级升到下一级的消耗
    /// </summary>
    public double getCost(int level)
    {
        return cost.getValue(level, cost.baseValue, cost.baseExtra);
    }

    /// <summary>
    /// level级升到下一级的成功率
    /// </summary>
    public double succRate(int level)
    {
        if (succRates.Count == 0)
        {
            return 1;
        }
        // Levels 1 and below read the first rate, and levels past the list read the last: with
        // rates [0.9, 0.5], level 5 gives index min(4, 1) = 1, so 0.5.
        return succRates[Math.Min(Math.Max(level - 1, 0), succRates.Count - 1)];
    }
}
