/*
 * Level and derived numbers for one upgradable value. Each reload sets config and level. When a
 * subclass enables needEffectRange, it also rebuilds the rolls for effectRangeKeys. It then calls
 * updateProperty, which recomputes cost, effects and nextEffects. Level changes go through
 * upgradeLevel or testUpgradeLevel, which also call it. toCacheData stores the level and the
 * rolls, so reloading from that data reproduces the same effects.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 可升级数值的数据：等级、当前消耗、当前及下一级效果、随机结果
/// 缓存格式：{ "level": 等级, "range": { 效果键: UnitBaseRangeData } }
/// </summary>
public class UnitValueData
{
    public UnitValueConfig config { get; private set; }

    public int level { get; private set; }

    /// <summary>
    /// 升到下一级的消耗
    /// </summary>
    public double cost { get; private set; }

    public Dictionary<string, double> effects { get; private set; }

    public Dictionary<string, double> nextEffects { get; private set; }

    /// <summary>
    /// 随机结果(仅effectRangeKeys中的效果)
    /// </summary>
    public Dictionary<string, UnitBaseRangeData> effectRangeDatas { get; private set; }

    /// <summary>
    /// Reads config, so it is only valid after a reload has set it.
    /// </summary>
    public bool isMaxLevel { get { return level >= config.maxLevel; } }

    /// <summary>
    /// 效果是否有随机结果
    /// </summary>
    public virtual bool needEffectRange { get { return false; } }

    /// <summary>
    /// 有随机结果的效果键
    /// </summary>
    public virtual string[] effectRangeKeys { get { return new string[0]; } }

    public UnitValueData()
    {
        effects = new Dictionary<string, double>();
        nextEffects = new Dictionary<string, double>();
        effectRangeDatas = new Dictionary<string, UnitBaseRangeData>();
    }

    /// <summary>
    /// 通过配置重载：初始等级，随机结果
    /// </summary>
    public void reloadDataByConfig(UnitValueConfig config)
    {
        this.config = config;
        level = config.minLevel;
        // Earlier rolls are dropped; every config reload rolls again.
        effectRangeDatas.Clear();
        if (needEffectRange)
        {
            foreach (string key in effectRangeKeys)
            {
                UnitBaseConfig effect;
                // Keys in effectRangeKeys that have no effect config are skipped, so
                // effectRangeDatas can hold fewer entries than effectRangeKeys.
                if (config.effects.TryGetValue(key, out effect))
                {
                    UnitBaseRangeData range = new UnitBaseRangeData();
                    range.initialize(effect);
                    effectRangeDatas[key] = range;
                }
            }
        }
        updateProperty();
    }

    /// <summary>
    /// 通过缓存数据重载，缺少的随机结果重新随机
    /// </summary>
    public void reloadDataByData(Dictionary<string, object> parameters, UnitValueConfig config)
    {
        this.config = config;
        // A missing level falls back to minLevel, and a cached level above maxLevel is capped:
        // cached 12 with maxLevel 10 gives 10.
        level = Math.Min(DictionaryConvert.intValue(parameters, "level", config.minLevel), config.maxLevel);
        effectRangeDatas.Clear();
        if (needEffectRange)
        {
            Dictionary<string, object> ranges = DictionaryConvert.dictionaryValue(parameters, "range");
            foreach (string key in effectRangeKeys)
            {
                UnitBaseConfig effect;
                if (!config.effects.TryGetValue(key, out effect))
                {
                    continue;
                }
                UnitBaseRangeData range = new UnitBaseRangeData();
                Dictionary<string, object> rangeData = DictionaryConvert.dictionaryValue(ranges, key);
                // A cached roll is restored; if none is cached, a fresh roll is made, and the next
                // toCacheData saves it.
                if (rangeData != null)
                {
                    range.initialize(rangeData);
                }
                else
                {
                    range.initialize(effect);
                }
                effectRangeDatas[key] = range;
            }
        }
        updateProperty();
    }

    /// <summary>
    /// 升级
    /// </summary>
    public void upgradeLevel(int lv = 1)
    {
        // Capped at maxLevel: level 9 with maxLevel 10 and lv 3 gives 10.
        level = Math.Min(config.maxLevel, level + lv);
        updateProperty();
    }

    /// <summary>
    /// 测试修改等级
    /// </summary>
    public void testUpgradeLevel(int lv)
    {
        // Clamped between 0 and maxLevel; the lower bound is 0, not minLevel.
        level = Math.Max(0, Math.Min(config.maxLevel, level + lv));
        updateProperty();
    }

    /// <summary>
    /// 更新消耗和效果
    /// </summary>
    public void updateProperty()
    {
        // Computed for the current level even at maxLevel.
        cost = config.getCost(level);
        // At maxLevel, nextLevel equals level, so nextEffects matches effects.
        int nextLevel = Math.Min(config.maxLevel, level + 1);
        foreach (KeyValuePair<string, UnitBaseConfig> pair in config.effects)
        {
            UnitBaseRangeData range = null;
            // Effects without a roll keep range null, so getEffect uses the first ranges at rate
            // 0.
            effectRangeDatas.TryGetValue(pair.Key, out range);
            effects[pair.Key] = config.getEffect(level, pair.Value, range);
            nextEffects[pair.Key] = config.getEffect(nextLevel, pair.Value, range);
        }
    }

    public Dictionary<string, object> toCacheData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["level"] = level;
        // The "range" key is written only when rolls exist. On reload, a missing "range" leads to
        // fresh rolls if needEffectRange is on.
        if (effectRangeDatas.Count > 0)
        {
            Dictionary<string, object> ranges = new Dictionary<string, object>();
            foreach (KeyValuePair<string, UnitBaseRangeData> pair in effectRangeDatas)
            {
                ranges[pair.Key] = pair.Value.toCacheData();
            }
            data["range"] = ranges;
        }
        return data;
    }
}
