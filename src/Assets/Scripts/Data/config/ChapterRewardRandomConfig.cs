/*
 * Parses one random reward entry: an id, a float probability and an int count.
 * ChapterRewardRuleConfig reads these from its random list, and their ids count among the weapons
 * a chapter can give.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterRewardRandomConfig : NSConfigObject {

    #region 属性 

    /// <summary>
    /// 概率
    /// </summary>
    public float probability { get; private set; }

    /// <summary>
    /// 数量
    /// </summary>
    public int count { get; private set; }
    #endregion

    #region 初始化 

    /// <summary>
    /// 初始化
    /// </summary>
    override public void initialize(Dictionary<string, object> parameters) {
        base.initialize(parameters);
        id = DictionaryConvert.intValue(parameters, "id");
        probability = DictionaryConvert.floatValue(parameters, "probability");
        count = DictionaryConvert.intValue(parameters, "count");
    }
    #endregion
}
