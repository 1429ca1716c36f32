/*
 * Holds one accessory category read from a config dictionary: a name, a url and a combineName
 * flag, with empty strings and false given as defaults. The base class reads its own fields first.
 */
using System.Collections.Generic;

/// <summary>
/// 配饰类别配置（光环、子弹等）
/// </summary>
public class AccCategoryConfig : NSConfigObject
{
    public string name { get; private set; }

    public string url { get; private set; }

    /// <summary>
    /// 名称和图标是否拼上装备类型
    /// </summary>
    public bool combineName { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        name = DictionaryConvert.stringValue(parameters, "name", string.Empty);
        url = DictionaryConvert.stringValue(parameters, "url", string.Empty);
        combineName = DictionaryConvert.boolValue(parameters, "combineName", false);
    }
}
