/*
 * Holds per-stage settings: a string id, a group number, and health, attack and defense rates.
 * ChapterConfig builds one from each entry of its stage list. The other constructor copies an
 * existing stage under a new id and scales its three rates.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterStageConfig {

    #region 属性 ==================================================
    /// <summary>
    /// id
    /// </summary>
    public string id { get; private set; }

    /// <summary>
    /// 组
    /// </summary>
    public int group { get; private set; }

    /// <summary>
    /// 生命
    /// </summary>
    public float healthRate { get; private set; }

    /// <summary>
    /// 攻击
    /// </summary>
    public float attackRate { get; private set; }

    /// <summary>
    /// 防御
    /// </summary>
    public float defenseRate { get; private set; }
    #endregion

    #region 构造 ==================================================

    /// <summary>
    /// group is copied unchanged, and each rate is multiplied by its factor, which defaults to 1.
    /// For example, healthRate 2 with h 1.5 becomes 3.
    /// </summary>
    public ChapterStageConfig(string id, ChapterStageConfig config, float h = 1, float a = 1, float d = 1) {
        this.id = id;
        group = config.group;
        healthRate = config.healthRate * h;
        attackRate = config.attackRate * a;
        defenseRate = config.defenseRate * d;
    }

    /// <summary>
    /// 构造
    /// </summary>
    public ChapterStageConfig(Dictionary<string, object> config) {
        id = DictionaryConvert.stringValue(config, "id");
        group = DictionaryConvert.intValue(config, "group");
        healthRate = DictionaryConvert.floatValue(config, "healthRate");
        attackRate = DictionaryConvert.floatValue(config, "attackRate");
        defenseRate = DictionaryConvert.floatValue(config, "defenseRate");
    }
    #endregion
}
