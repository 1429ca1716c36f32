/*
 * Level range, cost curve and one effect curve per effectKeys entry for one upgradable value.
 * initialize builds cost with costType and each effect with effectType. Cost queries shift the
 * level so that minLevel counts as step 1. Effect queries pass the level through unchanged and use
 * a rolled UnitBaseRangeData, the first range's lower end, or the last range's upper end.
 */
using System.Collections.Generic;

/// <summary>
/// 可升级数值的配置：等级范围、升级消耗、各效果
/// 配置格式：{ "minLevel": 初始等级, "maxLevel": 最高等级, "cost": UnitBaseConfig, 效果键: UnitBaseConfig ... }
/// </summary>
public abstract class UnitValueConfig
{
    /// <summary>
    /// 效果键
    /// </summary>
    public abstract string[] effectKeys { get; }

    /// <summary>
    /// 初始等级
    /// </summary>
    public int minLevel { get; private set; }

    /// <summary>
    /// 最高等级
    /// </summary>
    public int maxLevel { get; private set; }

    /// <summary>
    /// 升级消耗
    /// </summary>
    public UnitBaseConfig cost { get; private set; }

    /// <summary>
    /// 各效果
    /// </summary>
    public Dictionary<string, UnitBaseConfig> effects { get; private set; }

    public virtual void initialize(Dictionary<string, object> parameters, int costType = UnitCalculate.EffectMultiplyPow, int effectType = UnitCalculate.EffectAddMultiply)
    {
        minLevel = DictionaryConvert.intValue(parameters, "minLevel");
        maxLevel = DictionaryConvert.intValue(parameters, "maxLevel");
        // cost and every effect are always created; a missing sub-dictionary is passed to
        // UnitBaseConfig as null, which yields empty lists.
        cost = new UnitBaseConfig(DictionaryConvert.dictionaryValue(parameters, "cost"), costType);
        effects = new Dictionary<string, UnitBaseConfig>();
        foreach (string key in effectKeys)
        {
            effects[key] = new UnitBaseConfig(DictionaryConvert.dictionaryValue(parameters, key), effectType);
        }
    }

    /// <summary>
    /// 从level级升到下一级的消耗
    /// </summary>
    public double getCost(int level)
    {
        // The level is shifted so minLevel is step 1. With cost base 100, baseExtra 1, extra [1.5]
        // under EffectMultiplyPow, level minLevel + 2 gives step 3: 100 × 1.5 × 1.5 = 225.
        return cost.getValue(level - minLevel + 1, cost.baseValue, cost.baseExtra);
    }

    /// <summary>
    /// level级的效果，range为随机结果(为空时取最小范围)
    /// </summary>
    public double getEffect(int level, UnitBaseConfig effect, UnitBaseRangeData range)
    {
        if (range == null)
        {
            // Without a roll, the first base range and the first growth range are read at rate 0.
            return effect.getValue(level, effect.baseValue, effect.baseExtra);
        }
        return effect.getValue(level, effect.getBaseValue(range.baseIndex, range.baseRate), effect.getBaseExtra(range.baseExtraIndex, range.baseExtraRate));
    }

    /// <summary>
    /// level级效果的最大可能值
    /// </summary>
    public double getMaxEffect(int level, UnitBaseConfig effect)
    {
        // Reads the last base range and the last growth range, both at rate 1.
        return effect.getValue(level, effect.getBaseValue(effect.maxBaseIndex, 1f), effect.getBaseExtra(effect.maxBaseExtraIndex, 1f));
    }

    /// <summary>
    /// level级效果的最小可能值
    /// </summary>
    public double getMinEffect(int level, UnitBaseConfig effect)
    {
        return effect.getValue(level, effect.getBaseValue(0, 0f), effect.getBaseExtra(0, 0f));
    }

    /// <summary>
    /// 从初始等级升到level级的总消耗
    /// </summary>
    public double getTotalCostByLevel(int level)
    {
        double total = 0;
        // Sums the cost of each step from minLevel up to level - 1, so a level at or below
        // minLevel totals 0. With minLevel 1 and level 4, it adds getCost(1), getCost(2) and
        // getCost(3).
        for (int i = minLevel; i < level; i++)
        {
            total += getCost(i);
        }
        return total;
    }

    /// <summary>
    /// 从初始等级到level级(不含)每级效果的累计
    /// </summary>
    public double getTotalEffectByLevel(int level, UnitBaseConfig effect)
    {
        double total = 0;
        for (int i = minLevel; i < level; i++)
        {
            // Each level uses a null roll, so the sum follows the first ranges at rate 0 and
            // ignores any rolled result.
            total += getEffect(i, effect, null);
        }
        return total;
    }
}
