/*
 * Tracks one owned accessory: its level, the seat it is placed in, and whether it has been viewed.
 * Its stats are derived from its AccInstanceConfig on each read. Values come either from config
 * defaults or from saved data, and toCacheData writes them back together with the config's own
 * cache. The text methods turn the current and next-level effect into localized percentage strings
 * for the accessory and for the books it boosts. CompareTo orders accessories for sorting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AccInstanceData : UnitSimpleData<AccInstanceConfig>, IEquipment
{
    public int id;

    /// <summary>
    /// type and the levelling figures go through config.config, the nested config, while
    /// additionalEquipType and effect read the instance config directly.
    /// </summary>
    public int type
    {
        // 装备类型（对应帽子、武器和防具等）
        get { return config.config.id; }
    }

    /// <summary>
    /// This is fixed at 3 for every accessory.
    /// </summary>
    public int equipType
    {
        // 装备类别（武器、防具和头饰）
        get { return 3; }
    }

    // 装备等级
    public int level { get; private set; }

    // 武器类型（光环、子弹等）
    public int additionalEquipType { get { return config.equipType; } }

    // 装备值
    public float effect { get { return (float)config.getEffect(level); } }
    /// <summary>
    /// The level is clamped to maxLevel, so at max level nextEffect equals effect and the upgrade
    /// texts show no gain.
    /// </summary>
    public float nextEffect { get { return (float)config.getEffect(Mathf.Min(maxLevel, level + 1)); } }

    public int cost { get { return (int)config.config.levelup.getCost(level); } }
    public float succRate { get { return (float)config.config.levelup.succRate(level); } }
    public int maxLevel { get { return config.config.levelup.maxLevel; } }
    /// <summary>
    /// This is true once level reaches or passes maxLevel.
    /// </summary>
    public bool isMaxLevel { get { return maxLevel <= level; } }

    // 选择座位的序号
    public int selectIndex { get; private set; }
    public bool isNew { get; private set; }
    public int sellCount { get { return (int)config.config.sellCount(level); } }

    /// <summary>
    /// A fresh accessory starts at level 1, not seated, and marked new; id is not set here.
    /// </summary>
    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        level = 1;
        selectIndex = IC.NotFound;
        isNew = true;
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        level = DictionaryConvert.intValue(parameters, "level");
        id = DictionaryConvert.intValue(parameters, "id");
        // A save without selectIndex falls back to IC.NotFound, which means not seated.
        selectIndex = DictionaryConvert.intValue(parameters, "selectIndex", IC.NotFound);
        isNew = DictionaryConvert.boolValue(parameters, "isNew");
    }

    public void select(int index)
    {
        selectIndex = index;
    }

    public void unselect()
    {
        selectIndex = IC.NotFound;
    }

    public void upgrade()
    {
        level++;
    }

    public void view()
    {
        isNew = false;
    }

    public void testUpgradeToMax()
    {
        level = maxLevel;
    }

    // 装备属性显示
    public string showRateText { get { return getShowRateText(); } }
    public string showUpgrdaeRateText { get { return getShowUpgradeRateText(); } }
    public string showBookRateText(BookConfig bookConfig) { return getBookShowRateText(bookConfig); }
    public string showBookGetRateText(BookConfig bookConfig) { return getBookShowGetRateText(bookConfig); }
    public string showBookUpgradeRateText(BookConfig bookConfig) { return getBookShowUpgradeRateText(bookConfig); }

    #region 显示属性文字

    /// <summary>
    /// The format is picked by additionalEquipType: 0 for weapon attack, 2 for armour health, 1 for
    /// hat damage reduction. Any other type leaves the format empty, so the result is an empty
    /// string. The percentage rounds up, so an effect of 0.123 shows 13.
    /// </summary>
    public string getShowRateText()
    {
        float value = effect;
        string format = string.Empty;
        if (additionalEquipType == 0)
        {
            format = Common.LocalizedStringForKey("武器攻击加成: +{0}%");
        }
        else if (additionalEquipType == 2)
        {
            format = Common.LocalizedStringForKey("防具血量加成: +{0}%");
        }
        else if (additionalEquipType == 1)
        {
            format = Common.LocalizedStringForKey("帽子减伤加成: +{0}%");
        }
        string valueText = string.Format(format, Mathf.CeilToInt(value * 100));
        return valueText;
    }

    public string getShowUpgradeRateText()
    {
        float value = effect;
        float nextValue = nextEffect;
        string format = string.Empty;
        if (additionalEquipType == 0)
        {
            format = Common.LocalizedStringForKey("武器攻击加成: +{0}% (↑+{1}%)");
        }
        else if (additionalEquipType == 2)
        {
            format = Common.LocalizedStringForKey("防具血量加成: +{0}% (↑+{1}%)");
        }
        else if (additionalEquipType == 1)
        {
            format = Common.LocalizedStringForKey("帽子减伤加成: +{0}% (↑+{1}%)");
        }
        // The bracketed gain is the difference to the next level, rounded up; at max level it is
        // 0.
        float nextRate = nextValue - value;
        string valueText = string.Format(format, Mathf.CeilToInt(value * 100), Mathf.CeilToInt(nextRate * 100));
        return valueText;
    }

    /// <summary>
    /// Only the first entry in config.books with this book's id is used. If no entry matches, an
    /// empty string is returned.
    /// </summary>
    public string getBookShowRateText(BookConfig bookConfig)
    {
        int bookId = bookConfig.id;
        foreach (var config in this.config.books)
        {
            if (config.bookId == bookId)
            {
                double value = config.getEffect(level);
                string format2 = Common.LocalizedStringForKey(": 提升{0}%");
                return string.Format(Common.LocalizedStringForKey(bookConfig.accUpgradeName) + format2, Mathd.Ceil(value * 100));
            }
        }
        return string.Empty;
    }

    public string getBookShowGetRateText(BookConfig bookConfig)
    {
        int bookId = bookConfig.id;
        foreach (var config in this.config.books)
        {
            if (config.bookId == bookId)
            {
                double value = config.getEffect(level);
                // bookConfig.objectConfig must be set here, because its Title names the boosted
                // book.
                string nameString = Common.LocalizedStringForKey(bookConfig.objectConfig.Title);
                string formatValueString = string.Format(Common.LocalizedStringForKey("提升{0}的"), nameString);
                return string.Format(formatValueString + Common.LocalizedStringForKey(bookConfig.accUpgradeName) + ": +{0}%", Mathd.Ceil(value * 100));
            }
        }
        return string.Empty;
    }

    public string getBookShowUpgradeRateText(BookConfig bookConfig)
    {
        int bookId = bookConfig.id;
        foreach (var config in this.config.books)
        {
            if (config.bookId == bookId)
            {
                double value = config.getEffect(level);
                double nextValue = config.getEffect(Mathf.Min(maxLevel, level + 1)) - value;
                // A zero gain, as at max level where the next level is clamped, leaves the
                // bracketed increase out of the text.
                if (Mathd.isAbsZero(nextValue))
                {
                    string format = Common.LocalizedStringForKey(": 提升{0}%");
                    return string.Format(Common.LocalizedStringForKey(bookConfig.accUpgradeName) + format, Mathd.Ceil(value * 100));
                }
                else
                {
                    string format = Common.LocalizedStringForKey(": 提升{0}% (↑+{1}%)");
                    return string.Format(Common.LocalizedStringForKey(bookConfig.accUpgradeName) + format, Mathd.Ceil(value * 100), Mathd.Ceil(nextValue * 100));
                }
            }
        }
        return string.Empty;
    }

    #endregion

    /// <summary>
    /// A non-accessory compares as less and returns -1. Otherwise accessories are ordered by
    /// additionalEquipType ascending, then by base effect descending. For the same type with base
    /// values 5 and 3, 5.CompareTo(3) = 1 is negated to -1, so the stronger one comes first.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (!(obj is AccInstanceData))
            return -1;

        var other = obj as AccInstanceData;
        // 比较武器类型
        int lhsType = additionalEquipType;
        int rhsType = other.additionalEquipType;
        int compare = lhsType.CompareTo(rhsType);
        if (compare != 0)
            return compare;

        // 比较普攻
        return config.effect.baseValue.CompareTo(other.config.effect.baseValue) * -1;
    }

    #region override

    public override Dictionary<string, object> toCacheData()
    {
        cacheData["id"] = id;
        cacheData["level"] = level;
        cacheData["selectIndex"] = selectIndex;
        cacheData["isNew"] = isNew;
        // The config's own cache is nested under "config", so the saved data carries its
        // configuration alongside level and seat.
        cacheData["config"] = config.toCacheData();
        return base.toCacheData();
    }

    #endregion
}
