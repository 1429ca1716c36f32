/*
 * Defines weapon config and runtime data built from parsed dictionaries: recast costs, resolve
 * yields, skills, upgrade curves and chip stacks. Each config class reads its fields once in
 * initialize from a key and a parameter map. Each data class wraps a config and exposes values
 * read through it. WeaponSkillConfig turns a numeric skill type into display text, choosing per
 * type how to scale its value range and which localized template to fill. WeaponUpgradeData reads
 * current, next and bound stats from its effect data and works out what resolving the weapon
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// Recast entry keyed by numeric id: a base sub-config, three cost lists and a list of skill ids,
/// read from the base, baseCost, skill, skillCost and rollback keys.
/// </summary>
public class WeaponRecastConfig : NSWeightObject
{

    public WeaponRecastBaseConfig baseCons { get; private set; }

    public List<ObjectKeyCount> baseCost { get; private set; }

    public List<int> skill { get; private set; }

    public List<ObjectKeyCount> skillCost { get; private set; }

    public List<ObjectKeyCount> rollback { get; private set; }

    public override void initialize(string key, Dictionary<string, object> parameters)
    {
        base.initialize(key, parameters);
        id = ObjectConvert.toInt(key, 0);
        baseCons = new WeaponRecastBaseConfig();
        baseCons.initialize(DictionaryConvert.dictionaryValue(parameters, "base"));
        baseCost = getCost(parameters, "baseCost");
        skill = DictionaryConvert.intListValue(parameters, "skill");
        skillCost = getCost(parameters, "skillCost");
        rollback = getCost(parameters, "rollback");
    }

    /// <summary>
    /// Turns a key-to-amount map into cost entries and drops zero amounts. A missing map gives an
    /// empty list rather than null. Example: {gold: 100, gem: 0} yields one entry, gold 100.
    /// </summary>
    List<ObjectKeyCount> getCost(Dictionary<string, object> parameters,string key)
    {
        List<ObjectKeyCount> costs = new List<ObjectKeyCount>();
        Dictionary<string, object> cost = DictionaryConvert.dictionaryValue(parameters, key);
        if (cost != null)
        {
            foreach (KeyValuePair<string, object> item in cost)
            {
                var oc = new ObjectKeyCount();
                oc.Key = item.Key;
                oc.Count = ObjectConvert.toDouble(item.Value);
                if (!Mathd.isZero(oc.Count))
                {
                    costs.Add(oc);
                }
            }
        }
        return costs;
    }
}

/// <summary>
/// Resolve entry keyed by numeric id; chip, cost and honor default to 0 when absent.
/// </summary>
public class WeaponResolveConfig : NSConfigObject
{
    public float chip { get; private set; }
    public float cost { get; private set; }
    public float honor { get; private set; }

    public override void initialize(string key, Dictionary<string, object> parameters)
    {
        base.initialize(key, parameters);
        id = ObjectConvert.toInt(key, 0);
        chip = DictionaryConvert.floatValue(parameters, "chip", 0);
        cost = DictionaryConvert.floatValue(parameters, "cost", 0);
        honor = DictionaryConvert.floatValue(parameters, "honor", 0);
    }
}

public class WeaponSkillConfig : NSConfigObject
{
    /// <summary>
    /// 技能类型
    /// </summary>
    public int type { get; private set; }

    /// <summary>
    /// 几次攻击后发动效果
    /// </summary>
    public int triggerCount { get; private set; }

    /// <summary>
    /// 效果数值
    /// </summary>
    public UnitBaseRangeConfig value { get; private set; }

    /// <summary>
    /// 概率
    /// </summary>
    public float probability { get; private set; }

    /// <summary>
    /// 间隔
    /// </summary>
    public float interval { get; private set; }

    /// <summary>
    /// 效果时间
    /// </summary>
    public float effectTime { get; private set; }

    /// <summary>
    /// 阈值
    /// </summary>
    public float threshold { get; private set; }

    /// <summary>
    /// 递增
    /// </summary>
    public float increase { get; private set; }

    /// <summary>
    /// 移动速度
    /// </summary>
    public float speed { get; private set; }

    /// <summary>
    /// 表内配置的转换成具体描述
    /// </summary>
    public string unlockSkillDesc
    {
        get
        {
            return getDescStringByRange(false);
        }
    }

    /// <summary>
    /// True when the value range has distinct ends; full descriptions then append the range text.
    /// </summary>
    public bool recast { get; private set; }
    public float max { get; private set; }
    public Dictionary<int, WeaponEffectConfig> effects { get; private set; }

    public override void initialize(string key, Dictionary<string, object> parameters)
    {
        base.initialize(key, parameters);
        id = ObjectConvert.toInt(key, 0);
        type = DictionaryConvert.intValue(parameters, "type");
        triggerCount = DictionaryConvert.intValue(parameters, "triggerCount");
        value = new UnitBaseRangeConfig();
        value.initialize(DictionaryConvert.dictionaryValue(parameters, "value"));
        probability = DictionaryConvert.floatValue(parameters, "probability");
        interval = DictionaryConvert.floatValue(parameters, "interval");
        effectTime = DictionaryConvert.floatValue(parameters, "effectTime");
        threshold = DictionaryConvert.floatValue(parameters, "threshold");
        increase = DictionaryConvert.floatValue(parameters, "increase");
        speed = DictionaryConvert.floatValue(parameters, "speed");
        // Any difference above double.Epsilon counts: min 1.5 with max 1.5 gives false, and 1.5
        // with 2 gives true.
        recast = Math.Abs(value.min - value.max) > double.Epsilon;
        max = DictionaryConvert.floatValue(parameters, "max");
        // Effects are read from a list under effect and keyed by int; types 19 and 20 read entries
        // 3 and 1 from it.
        effects = DictionaryConvert.objectDictValueByList<WeaponEffectConfig>(parameters, "effect");
    }

    /// <summary>
    /// Formats the min-to-max range for display, scaled by type. Type 1 shows raw values to 2
    /// decimals. Type 2 shows per-tick value times whole ticks as a percent. Type 5 shows a percent
    /// rounded up. Types 6 to 9, 12 and 14 to 18 show a percent to 1 decimal. Types 10 and 13 show
    /// whole numbers. Equal ends give one number, otherwise min~max; other types give empty text.
    /// </summary>
    public string getRangeDesc()
    {
        string desc = string.Empty;
        if (type == 1)
        {
            if (Mathd.isAbsZero(value.min - value.max))
            {
                desc = string.Format("{0}", Mathd.Round(value.min, 2));
            }
            else
            {
                desc = string.Format("{0}~{1}", Mathd.Round(value.min, 2), Mathd.Round(value.max, 2));
            }
        }
        else if (type == 2)
        {
            // Whole ticks in the effect time: effectTime 3.5 with interval 1 gives 3, so a min of
            // 0.05 shows as 15.
            int v = Mathf.FloorToInt(effectTime / interval);
            var v1 = value.min * v;
            var v2 = value.max * v;
            if (Mathd.isAbsZero(value.min - value.max))
            {
                desc = string.Format("{0}", Mathd.Round(v1 * 100, 1));
            }
            else
            {
                desc = string.Format("{0}~{1}", Mathd.Round(v1 * 100, 1), Mathd.Round(v2 * 100, 1));
            }
        }
        else if (type == 5)
        {
            if (Mathd.isAbsZero(value.min - value.max))
            {
                desc = string.Format("{0}", Mathd.Ceil(value.min * 100));
            }
            else
            {
                desc = string.Format("{0}~{1}", Mathd.Ceil(value.min * 100), Mathd.Ceil(value.max * 100));

            }
        }
        else if (type == 6 || type == 7 || type == 8
            || type == 9 || type == 12 || type == 14 || type == 15
            || type == 16
            || type == 17)
        {
            if (Mathd.isAbsZero(value.min - value.max))
            {
                desc = string.Format("{0}", Mathd.Round(value.min * 100, 1));
            }
            else
            {
                desc = string.Format("{0}~{1}", Mathd.Round(value.min * 100, 1), Mathd.Round(value.max * 100, 1));
            }
        }
        else if (type == 10 || type == 13)
        {
            if (Mathd.isAbsZero(value.min - value.max))
            {
                desc = string.Format("{0}", Mathd.Round(value.min));
            }
            else
            {
                desc = string.Format("{0}~{1}", Mathd.Round(value.min), Mathd.Round(value.max));
            }
        }
        else if (type == 18)
        {
            if (Mathd.isAbsZero(value.min - value.max))
            {
                desc = string.Format("{0}", Mathd.Round(value.min * 100, 1));
            }
            else
            {
                desc = string.Format("{0}~{1}", Mathd.Round(value.min * 100, 1), Mathd.Round(value.max * 100, 1));
            }
        }
        return desc;
    }

    /// <summary>
    /// 将表中描述转换
    /// </summary>
    public string getDescStringByRange(bool hasUnlock = true)
    {
        // Range text, not a single rate value, fills the template; hasUnlock false, as
        // unlockSkillDesc passes, drops the appended range.
        string rate1 = getRangeDesc();
        return getDescString(rate1, hasUnlock);
    }

    /// <summary>
    /// Same per-type scaling and rounding as getRangeDesc, applied to the single value
    /// value.value(rate); unlisted types give empty text.
    /// </summary>
    public string getRateDesc(float rate)
    {
        string desc = string.Empty;
        if (type == 1)
        {
            desc = Mathd.Round(value.value(rate), 2).ToString();
        }
        else if (type == 2)
        {
            // Type 2 again multiplies by whole ticks: 0.04 with effectTime 5 and interval 2 gives
            // 2 ticks, shown as 8.
            desc = Mathd.Round(value.value(rate) * Mathf.FloorToInt(effectTime / interval) * 100, 1).ToString();
        }
        else if (type == 5)
        {
            desc = Mathd.Ceil(value.value(rate) * 100).ToString();
        }
        else if (type == 6 || type == 7 || type == 8
            || type == 9 || type == 12 || type == 14 || type == 15
            || type == 16
            || type == 17)
        {
            desc = Mathd.Round(value.value(rate) * 100, 1).ToString();
        }
        else if (type == 10 || type == 13)
        {
            desc = Mathd.Round(value.value(rate)).ToString();
        }
        else if (type == 18)
        {
            desc = Mathd.Round(value.value(rate) * 100, 1).ToString();
        }
        return desc;
    }

    public string getDescStringByRate(float rate)
    {
        string rate1 = getRateDesc(rate);
        return getDescString(rate1);
    }

    public string getDescString(string rateStr, bool hasUnlock = true)
    {
        // The template is looked up by type, such as weaponskilldesc6. Each branch passes the
        // arguments that type's template takes, mostly a type-specific number first and the value
        // text second.
        string desc = Common.LocalizedStringForKey(string.Format("weaponskilldesc{0}", type));
        string descResult = string.Empty;
        // A skill with a trigger count gets a localized prefix showing triggerCount + 2, so a
        // table value of 1 shows 3.
        var tic = triggerCount > 0 ? string.Format(Common.LocalizedStringForKey("每{0}次攻击，有"), triggerCount + 2) : string.Empty;
        if (type == 1)
        {
            descResult = tic + string.Format(desc, Mathf.RoundToInt(probability * 100), rateStr);
        }
        else if (type == 2)
        {
            descResult = tic + string.Format(desc, rateStr);
        }
        else if (type == 5)
        {
            descResult = tic + string.Format(desc, Mathd.Round(probability * 100, 1), rateStr);
        }
        else if (type == 6)
        {
            descResult = tic + string.Format(desc, Mathd.Round(threshold * 100, 1), rateStr);
        }
        else if (type == 7)
        {
            descResult = tic + string.Format(desc, Mathd.Round(increase * 100, 1), rateStr);
        }
        else if (type == 8)
        {
            descResult = tic + string.Format(desc, Mathd.Round(threshold * 100, 1), rateStr);
        }
        else if (type == 9)
        {
            descResult = tic + string.Format(desc, Mathd.Round(increase * 100, 1), rateStr);
        }
        else if (type == 12 || type == 14 || type == 15
            || type == 16
            || type == 17
            || type == 10 || type == 13)
        {
            descResult = tic + string.Format(desc, rateStr);
        }
        else if (type == 11)
        {
            // Type 11 shows only effectTime; the rate text is not used.
            descResult = tic + string.Format(desc, effectTime);
        }
        else if (type == 18)
        {
            descResult = tic + string.Format(desc, Mathf.CeilToInt(increase * 100), rateStr);
        }
        else if (type == 19)
        {
            // Types 19 and 20 ignore the rate text and fill the template from effect entries 3 and
            // 1.
            descResult = tic + string.Format(desc, DictionaryConvert.objectValue(effects, 3).effectRate, Mathf.RoundToInt(DictionaryConvert.objectValue(effects, 3).value * 100));
        }
        else if (type == 20)
        {
            descResult = tic + string.Format(desc, DictionaryConvert.objectValue(effects, 1).attackRate);
        }
        else
        {
            // Unlisted types return the raw template, with no prefix and no arguments filled.
            descResult = desc;
        }

        // The range suffix is added only for skills whose range has distinct ends, and only when
        // hasUnlock is true.
        if (recast && hasUnlock)
        {
            descResult += getRangeDescString();
        }
        return descResult;
    }

    /// <summary>
    /// 极简技能描述，各系统有
    /// </summary>
    public string getShortDescString(float rate)
    {
        return string.Format(Common.LocalizedStringForKey(string.Format("weaponshortskilldesc{0}", type)), getShortDescExtrString(rate));
    }

    /// <summary>
    /// Value for a rate followed by its unit suffix: when value.value(rate) is 0.125, type 6 gives
    /// 12.5%.
    /// </summary>
    public string getShortDescExtrString(float rate)
    {
        return getRateDesc(rate) + getShortDescExtra();
    }

    public string getRangeDescString()
    {
        // The range is wrapped in a localized template that colors it with a color tag and adds
        // the unit suffix.
        return string.Format(Common.LocalizedStringForKey("(范围：[color=#FE7B00]{0}[/color]{1})"), getRangeDesc(), getShortDescExtra());
    }

    /// <summary>
    /// Unit suffix by type: a localized multiplier word for 1 and 13, a percent sign for 5 to 9,
    /// 12, 14 and 18, and nothing for any other type.
    /// </summary>
    public string getShortDescExtra()
    {
        string desc = string.Empty;
        if (type == 1 || type == 13)
        {
            desc = Common.LocalizedStringForKey("倍");
        }
        else if (type == 5)
        {
            desc = "%";
        }
        else if (type == 6 || type == 7 || type == 8
            || type == 9 || type == 12 || type == 14 || type == 18)
        {
            desc = "%";
        }
        return desc;
    }


}

/// <summary>
/// Upgrade values for five stats: attack, health, defense, chip and count.
/// </summary>
public class WeaponUpgradeValueConfig : UnitValueConfig
{
    private static string[] EffectKeys = new string[] { "attack", "health", "defense", "chip", "count", };

    public override string[] effectKeys
    {
        get
        {
            return EffectKeys;
        }
    }

    /// <summary>
    /// The defaults pass cost type 4 and effect type 3 to the base. Afterwards chip's calType is
    /// set to 3 and count's to 4, which relies on base initialize having created both entries.
    /// </summary>
    public override void initialize(Dictionary<string, object> parameters, int costType = 4, int effectType = 3)
    {
        base.initialize(parameters, costType, effectType);
        effects["chip"].calType = 3;
        effects["count"].calType = 4;
    }
}

public class WeaponUpgradeConfig : UnitConfig
{
    /// <summary>
    /// The only value type, effect, pairs cost type 4 and effect type 11 with its config and data
    /// class names; WeaponUpgradeData returns this same array.
    /// </summary>
    public static UnitValueType[] Types = new UnitValueType[]{
        new UnitValueType("effect",4,11,"WeaponUpgradeValueConfig","WeaponUpgradeValueData"),
    };

    public override UnitValueType[] types
    {
        get
        {
            return Types;
        }
    }

    public const int UpgradePercent = 0;     //每级百分比递增

    public const int UpgradeConst = 1;       //每级常数递增

    public int type { get; private set; }    //升级线性，plusType 0 百分比递增 1 常数递增
    /// <summary>
    /// Chip amount added to resolveChip on top of the level-based total.
    /// </summary>
    public int unlockChip { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        type = DictionaryConvert.intValue(parameters, "type");
        unlockChip = DictionaryConvert.intValue(parameters, "unlockChip");
    }
}


public class WeaponUpgradeValueData : UnitValueData
{
    public static string[] Propertys = new string[] { "attack", "health", "defense" };
    /// <summary>
    /// Only attack, health and defense get effect ranges; chip and count do not.
    /// </summary>
    public override bool needEffectRange
    {
        get
        {
            return true;
        }
    }
    public override string[] effectRangeKeys
    {
        get
        {
            return Propertys;
        }
    }
}

public class WeaponUpgradeData : UnitData<WeaponUpgradeConfig>
{

    public override UnitValueType[] types
    {
        get
        {
            return WeaponUpgradeConfig.Types;
        }
    }

    /// <summary>
    /// The config's effect entry cast to the weapon type; the cast throws if another type is stored
    /// there.
    /// </summary>
    public WeaponUpgradeValueConfig effectConfig
    {
        get
        {
            return (WeaponUpgradeValueConfig)config.values["effect"];
        }
    }

    public bool isMaxLevel
    {
        get
        {
            return effectData.isMaxLevel;
        }
    }

    public int maxLevel
    {
        get
        {
            return effectData.config.maxLevel;
        }
    }

    public int level
    {
        get
        {
            return effectData.level;
        }
    }

    public double cost
    {
        get
        {
            return effectData.cost;
        }
    }

    /// <summary>
    /// Current-level stats are read from effectData.effects by key; the next getters read
    /// nextEffects the same way.
    /// </summary>
    public float attack
    {
        get
        {
            return (float)effectData.effects["attack"];
        }
    }

    public float health
    {
        get
        {
            return (float)effectData.effects["health"];
        }
    }

    public float defense
    {
        get
        {
            return (float)effectData.effects["defense"];
        }
    }

    public int chip
    {
        get
        {
            return (int)effectData.effects["chip"];
        }
    }

    public int count
    {
        get
        {
            return (int)effectData.effects["count"];
        }
    }

    public float nextAttack
    {
        get
        {
            return (float)effectData.nextEffects["attack"];
        }
    }
    public float nextHealth
    {
        get
        {
            return (float)effectData.nextEffects["health"];
        }
    }

    public float nextDefense
    {
        get
        {
            return (float)effectData.nextEffects["defense"];
        }
    }

    public int nextChip
    {
        get
        {
            return (int)effectData.nextEffects["chip"];
        }
    }

    public int nextCount
    {
        get
        {
            return (int)effectData.nextEffects["count"];
        }
    }

    /// <summary>
    /// Max and min bounds come from the effect config for the current level and the named stat's
    /// effect entry.
    /// </summary>
    public float maxAttack
    {
        get
        {
            return (float)effectData.config.getMaxEffect(level, effectData.config.effects["attack"]);
        }
    }

    public float minAttack
    {
        get
        {
            return (float)effectData.config.getMinEffect(level, effectData.config.effects["attack"]);
        }
    }

    public float maxHealth
    {
        get
        {
            return (float)effectData.config.getMaxEffect(level, effectData.config.effects["health"]);
        }
    }

    public float minHealth
    {
        get
        {
            return (float)effectData.config.getMinEffect(level, effectData.config.effects["health"]);
        }
    }

    public float maxDefense
    {
        get
        {
            return (float)effectData.config.getMaxEffect(level, effectData.config.effects["defense"]);
        }
    }

    public float minDefense
    {
        get
        {
            return (float)effectData.config.getMinEffect(level, effectData.config.effects["defense"]);
        }
    }

    /// <summary>
    /// 拆分消耗
    /// </summary>
    public double resolveCost
    {
        get
        {
            // Resolving at level 1 costs nothing; higher levels return the total cost up to the
            // current level.
            return effectData.level == 1 ? 0 : effectData.config.getTotalCostByLevel(effectData.level);
        }
    }

    /// <summary>
    /// 拆分获得芯片
    /// </summary>
    public double resolveChip
    {
        get
        {
            // Level 1 yields only unlockChip; higher levels add the level chip total, so a total
            // of 30 plus unlockChip 10 gives 40.
            return (effectData.level == 1 ? 0 : effectData.config.getTotalEffectByLevel(effectData.level, effectData.config.effects["chip"])) + config.unlockChip;
        }
    }

    /// <summary>
    /// 拆分获得荣耀
    /// </summary>
    public double resolveHonor
    {
        get
        {
            // Honor is a quarter of the chip yield: 40 chips give 10.
            return resolveChip * 0.25;
        }
    }

    public void upgradeLevel(int lv = 1)
    {
        effectData.upgradeLevel(lv);
    }

    /// <summary>
    /// Sets every effect range to its maximum base indexes, then calls upgradeLevel with maxLevel.
    /// </summary>
    public void testUpgradeToMax()
    {
        foreach (var item in effectData.effectRangeDatas)
        {
            var baseConfig = effectData.config.effects[item.Key];
            item.Value.initialize(baseConfig.maxBaseIndex, 1, baseConfig.maxBaseExtraIndex, 1);
        }
        effectData.upgradeLevel(effectData.config.maxLevel);
    }
}
/// <summary>
/// Chip config keyed by numeric id. Its object config is fetched from ObjectDataHandler under
/// weaponChip, so that handler must be loaded before this config.
/// </summary>
public class WeaponChipConfig : NSConfigObject
{
    public ObjectConfig objectConfig { get; private set; }

    public override void initialize(string key, Dictionary<string, object> parameters)
    {
        base.initialize(key, parameters);
        id = ObjectConvert.toInt(key, 0);
        objectConfig = ObjectDataHandler.Instance.GetObjectConfig("weaponChip", id);
    }
}
/// <summary>
/// Chip configs by id from the config map; getWeaponChipConfig looks one up through
/// DictionaryConvert.objectValue.
/// </summary>
public class WeaponChipConfigRoot
{
    public Dictionary<int, WeaponChipConfig> weaponChipConfigs { get; private set; }

    public WeaponChipConfigRoot(Dictionary<string, object> parameters)
    {
        weaponChipConfigs = DictionaryConvert.objectDictValueByDict<WeaponChipConfig>(parameters, "config");
    }

    public WeaponChipConfig getWeaponChipConfig(int weaponId)
    {
        return DictionaryConvert.objectValue(weaponChipConfigs, weaponId);
    }
}
/// <summary>
/// A chip stack for one config: id, count and a new flag, restored from cache data and written back
/// to it.
/// </summary>
public class WeaponChipData : UnitSimpleData<WeaponChipConfig>, IObjectCount
{
    public int id { get; private set; }
    public double count { get; private set; }
    public ObjectConfig GetObjectData
    {
        get
        {
            return config.objectConfig;
        }
    }

    public bool isNew { get; private set; }

    /// <summary>
    /// A reload from config alone takes the id from the config and clears isNew; count is not set
    /// here.
    /// </summary>
    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        id = config.id;
        isNew = false;
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        id = DictionaryConvert.intValue(parameters, "id");
        count = DictionaryConvert.doubleValue(parameters, "count");
        isNew = DictionaryConvert.boolValue(parameters, "isNew");
    }

    public void updateCount(double count)
    {
        this.count = count;
    }

    public void updateIsNew(bool isNew)
    {
        this.isNew = isNew;
    }

    /// <summary>
    /// Enough when cost minus count is at most 0: count 5 with cost 5 gives 0 and true, and cost 6
    /// gives 1 and false.
    /// </summary>
    public bool CheckEnough(double cost)
    {
        return GetLackCount(cost) <= 0;
    }

    public double GetLackCount(double cost)
    {
        return cost - count;
    }

    /// <summary>
    /// Fields are written into cacheData before the base call builds its result.
    /// </summary>
    public override Dictionary<string, object> toCacheData()
    {
        cacheData["id"] = id;
        cacheData["count"] = count;
        cacheData["isNew"] = isNew;
        return base.toCacheData();
    }
}
