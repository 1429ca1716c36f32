/*
 * Holds one difficulty tier from a chapter's difficulty list: the 1-based stage it starts at, and
 * health, attack and defense rates as floats. ChapterConfig sorts these tiers by startStage, and
 * getDifficultyConfig returns the last one that has started.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterDifficultyConfig : NSConfigObject {

    #region 属性 

    /// <summary>
    /// 起始关卡
    /// </summary>
    public int startStage { get; private set; }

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

    #region 初始化 

    /// <summary>
    /// 初始化
    /// </summary>
    override public void initialize(Dictionary<string, object> parameters) {
        base.initialize(parameters);
        startStage = DictionaryConvert.intValue(parameters, "startStage");

        healthRate = DictionaryConvert.floatValue(parameters, "healthRate");
        attackRate = DictionaryConvert.floatValue(parameters, "attackRate");
        defenseRate = DictionaryConvert.floatValue(parameters, "defenseRate");
    }
    #endregion
}
