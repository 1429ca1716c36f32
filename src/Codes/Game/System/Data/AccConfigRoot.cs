using System.Collections.Generic;

/// <summary>
/// 配饰配置根节点 (acc.json: { "category": {id: 类别}, "acc": {装备类型: {icon}}, "config": {品阶: AccConfig} })
/// </summary>
public class AccConfigRoot
{
    public Dictionary<int, AccCategoryConfig> categorys { get; private set; }

    /// <summary>
    /// 按装备类型
    /// </summary>
    public Dictionary<int, AccConfig> accs { get; private set; }

    /// <summary>
    /// 按品阶
    /// </summary>
    public Dictionary<int, AccConfig> configs { get; private set; }

    public AccConfigRoot(Dictionary<string, object> parameters)
    {
        categorys = DictionaryConvert.objectDictValueByDict<AccCategoryConfig>(parameters, "category");
        accs = DictionaryConvert.objectDictValueByDict<AccConfig>(parameters, "acc");
        configs = DictionaryConvert.objectDictValueByDict<AccConfig>(parameters, "config");
        // Categories are parsed first because each quality config links to them here; entries in
        // accs are not linked and keep an empty categoryList.
        foreach (var pair in configs)
        {
            pair.Value.reloadCategory(categorys);
        }
    }
}
