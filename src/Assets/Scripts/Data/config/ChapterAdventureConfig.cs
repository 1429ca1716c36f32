/*
 * Reads one entry of a chapter's adventureTrigger list. Each entry has an id, a stage and an
 * interval, all read as ints from the parameter dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterAdventureConfig : NSConfigObject {

    #region 属性 

    /// <summary>
    /// 关卡
    /// </summary>
    public int stage { get; private set; }

    /// <summary>
    /// 间隔
    /// </summary>
    public int interval { get; private set; }
    #endregion

    #region 初始化 

    /// <summary>
    /// 初始化
    /// </summary>
    override public void initialize(Dictionary<string, object> parameters) {
        base.initialize(parameters);
        // id is read from its own key after base.initialize runs, so this value replaces anything
        // the base may have set.
        id = DictionaryConvert.intValue(parameters, "id");
        stage = DictionaryConvert.intValue(parameters, "stage");
        interval = DictionaryConvert.intValue(parameters, "interval");
    }
    #endregion
}
