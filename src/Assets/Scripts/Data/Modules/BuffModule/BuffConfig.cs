/*
 * Defines quality, trigger and type codes for buffs and parses one buff entry into BuffConfig.
 * initialize reads the scalar fields, uses the dictionary key as the id, and builds a DotConfig
 * only when a "dot" node is present. The icon URL is derived from iconId. getDescString formats
 * the localized description and adds a percentage for shield buffs.
 */
using System.Collections.Generic;
using UnityEngine;


public class BuffQuality
{
    /// <summary>
    /// 等品质
    /// </summary>
    public const int Black = 3;
    /// <summary>
    /// 中品质
    /// </summary>
    public const int Yellow = 2;
    /// <summary>
    /// 低品质
    /// </summary>
    public const int Cheap = 1;
}

public class BuffTrigger
{
    /// <summary>
    /// 攻击
    /// </summary>
    public const string attack = "attack";
    /// <summary>
    /// 防御
    /// </summary>
    public const string defense = "defense";
}

public class BuffType
{
    // 暴击伤害
    public const string criticalAttack = "criticalAttack";
    // 生命偷取
    public const string vampire = "vampire";
    // 持续伤害
    public const string dot = "dot";
    // 护盾
    public const string shield = "shield";

}

public class BuffConfig : NSConfigObject
{
    /// <summary>
    /// 用于判断浮点数零界点
    /// </summary>
    public const float threshold = 10f;
    // 一局buff只出3个
    public const int MaxSelectCount = 3;
    /// <summary>
    /// 类型
    /// </summary>
    public string type { get; private set; }
    /// <summary>
    /// 品质
    /// </summary>
    public int quality { get; private set; }
    /// <summary>
    /// 触发范围
    /// </summary>
    public string trigger { get; private set; }
    /// <summary>
    /// 数值
    /// </summary>
    public double value { get; private set; }
    /// <summary>
    /// 可触发次数
    /// </summary>
    public int count { get; private set; }
    /// <summary>
    /// 一段时间内能触发的这个的概率
    /// </summary>
    public float interval { get; private set; }
    /// <summary>
    /// 概率
    /// </summary>
    public float probability { get; private set; }
    /// <summary>
    /// 触发次数
    /// </summary>
    public int triggerCount { get; private set; }
    /// <summary>
    /// 效果时间
    /// </summary>
    public float effectTime { get; private set; }
    /// <summary>
    /// 暴击伤害
    /// </summary>
    public float criticalAttack { get; private set; }
    /// <summary>
    /// 解锁章节
    /// </summary>
    public int unlockChapterId { get; private set; }
    /// <summary>
    /// 持续伤害配置
    /// </summary>
    public DotConfig dot { get; private set; }
    /// <summary>
    /// 图标编号
    /// </summary>
    public int iconId { get; private set; }

    /// <summary>
    /// The URL is built from iconId; for example, iconId 7 gives the BuffIcon7 resource in the
    /// EducationUI package.
    /// </summary>
    public string url { get { return "ui://EducationUI/BuffIcon" + iconId; } }
    /// <summary>
    /// 标题
    /// </summary>
    public string title { get; private set; }
    /// <summary>
    /// 描述
    /// </summary>
    public string desc { get; private set; }

    public override void initialize(string key, Dictionary<string, object> parameters)
    {
        base.initialize(key, parameters);
        id = ObjectConvert.toInt(key);
        type = DictionaryConvert.stringValue(parameters, "type");
        trigger = DictionaryConvert.stringValue(parameters, "trigger");
        count = DictionaryConvert.intValue(parameters, "count");
        quality = DictionaryConvert.intValue(parameters, "quality");
        value = DictionaryConvert.doubleValue(parameters, "value");
        criticalAttack = DictionaryConvert.floatValue(parameters, "criticalAttack");
        interval = DictionaryConvert.floatValue(parameters, "interval");
        probability = DictionaryConvert.floatValue(parameters, "probability");
        triggerCount = DictionaryConvert.intValue(parameters, "triggerCount");
        effectTime = DictionaryConvert.floatValue(parameters, "effectTime");
        unlockChapterId = DictionaryConvert.intValue(parameters, "unlockChapterId");
        iconId = DictionaryConvert.intValue(parameters, "iconId");
        title = DictionaryConvert.stringValue(parameters, "title");
        desc = DictionaryConvert.stringValue(parameters, "desc");

        object dotNode;
        // dot stays null when this node is absent.
        if (parameters.TryGetValue("dot", out dotNode))
        {
            // 持续伤害配置创建
            dot = new DotConfig(ObjectConvert.toDictionary(dotNode));
        }
    }

    /// <summary>
    /// The localized desc is a format string whose {0} receives count. For shield buffs, {1}
    /// receives value as a rounded percentage, so 0.25 becomes "25%". Other types pass only count.
    /// </summary>
    public string getDescString()
    {
        if(type == BuffType.shield)
        {
            return string.Format(Common.LocalizedStringForKey(desc), count, Mathd.Round(value * 100) + "%");
        }
        return string.Format(Common.LocalizedStringForKey(desc), count);
    }
}
