/*
 * Holds one exchange tier: from startStage onward, its int-keyed map of ChapterExchangeConfig
 * entries applies. ChapterConfig either parses a list of these tiers or builds a single tier at
 * stage 1, and getExchangeConfigs picks the tier in effect for a stage.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterStageExchangeConfig : NSConfigObject {

    #region 属性 

    /// <summary>
    /// 起始关卡
    /// </summary>
    public int startStage { get; private set; }

    /// <summary>
    /// 替换配置
    /// </summary>
    public Dictionary<int, ChapterExchangeConfig> exchangeConfigs { get; private set; }
    #endregion

    #region 初始化 

    /// <summary>
    /// 初始化
    /// </summary>
    override public void initialize(Dictionary<string, object> parameters) {
        startStage = DictionaryConvert.intValue(parameters, "startStage");
        exchangeConfigs = DictionaryConvert.objectDictValueByList<ChapterExchangeConfig>(parameters, "exchange");
        // id mirrors startStage.
        id = startStage;
    }
    #endregion
}
