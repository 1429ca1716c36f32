/*
 * Holds a chapter's book rule: int sections read from the section key, and
 * ChapterBookSpecifyConfig entries read from the specify key. ChapterConfig creates this object
 * only when a bookRule object is present.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterBookRuleConfig {

    #region 属性 ==================================================

    /// <summary>
    /// 时间段
    /// </summary>
    public List<int> sections { get; private set; }

    /// <summary>
    /// 特定配置
    /// </summary>
    public List<ChapterBookSpecifyConfig> specifies { get; private set; }
    #endregion

    #region 构造 ==================================================

    /// <summary>
    /// 构造
    /// </summary>
    public ChapterBookRuleConfig(Dictionary<string, object> config) {
        sections = DictionaryConvert.intListValue(config, "section");
        specifies = DictionaryConvert.objectListValue<ChapterBookSpecifyConfig>(config, "specify");
    }
    #endregion
}
