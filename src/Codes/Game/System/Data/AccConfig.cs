/*
 * Reads one accessory config from its dictionary: an icon, a levelup section, a sell curve,
 * category ids and an effect section, each nested object built from its own sub-dictionary.
 * categoryList starts empty and is filled only by reloadCategory, which has to be called once the
 * category table exists. sellCount evaluates the sell curve at a level from its base value and
 * base extra.
 */
using System.Collections.Generic;

/// <summary>
/// 配饰配置：按品阶(config)为升级、出售、类别、效果；按装备类型(acc)为图标
/// </summary>
public class AccConfig : NSConfigObject
{
    public int icon { get; private set; }

    public AccLevelupConfig levelup { get; private set; }

    /// <summary>
    /// 出售数量随等级(UnitBaseConfig)
    /// </summary>
    public UnitBaseConfig sell { get; private set; }

    public List<int> categoryIds { get; private set; }

    public List<AccCategoryConfig> categoryList { get; private set; }

    public AccEffectConfig effect { get; private set; }

    public override void initialize(string key, Dictionary<string, object> parameters)
    {
        base.initialize(key, parameters);
        icon = DictionaryConvert.intValue(parameters, "icon", 0);
        levelup = new AccLevelupConfig();
        levelup.initialize(DictionaryConvert.dictionaryValue(parameters, "levelup"));
        sell = new UnitBaseConfig(DictionaryConvert.dictionaryValue(parameters, "sell"), UnitCalculate.EffectAddMultiply);
        categoryIds = DictionaryConvert.intListValue(parameters, "category");
        categoryList = new List<AccCategoryConfig>();
        effect = new AccEffectConfig();
        effect.initialize(DictionaryConvert.dictionaryValue(parameters, "effect"));
    }

    /// <summary>
    /// 关联类别配置
    /// </summary>
    public void reloadCategory(Dictionary<int, AccCategoryConfig> categorys)
    {
        // Cleared first so that calling it again rebuilds the list instead of appending to it.
        categoryList.Clear();
        foreach (int categoryId in categoryIds)
        {
            AccCategoryConfig category;
            // Ids missing from the table are skipped, so categoryList may be shorter than
            // categoryIds; a repeated id is added twice.
            if (categorys.TryGetValue(categoryId, out category))
            {
                categoryList.Add(category);
            }
        }
    }

    /// <summary>
    /// level级出售获得数量
    /// </summary>
    public double sellCount(int level)
    {
        return sell.getValue(level, sell.baseValue, sell.baseExtra);
    }
}
