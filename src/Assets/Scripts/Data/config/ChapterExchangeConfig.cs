/*
 * Holds one replacement pair, where the before value is swapped for after. id is set to before
 * after base initialization, so before also serves as the object's id.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterExchangeConfig : NSConfigObject {

    #region 属性 

    /// <summary>
    /// 替换前
    /// </summary>
    public int before { get; private set; }

    /// <summary>
    /// 替换后
    /// </summary>
    public int after { get; private set; }
    #endregion

    #region 初始化 

    /// <summary>
    /// 初始化
    /// </summary>
    override public void initialize(Dictionary<string, object> parameters) {
        base.initialize(parameters);
        before = DictionaryConvert.intValue(parameters, "before");
        after = DictionaryConvert.intValue(parameters, "after");
        id = before;
    }
    #endregion
}
