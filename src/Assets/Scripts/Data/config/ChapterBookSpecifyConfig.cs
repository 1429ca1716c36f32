/*
 * Parses one specify entry of a chapter's book rule. The entry has the book quality and id as
 * ints, a list of counts, and two flags, returnToPool and randomPos. ChapterBookRuleConfig builds
 * its list of these from the specify key, and each value is read by name after the base
 * initialization.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterBookSpecifyConfig : NSConfigObject {

    #region 属性 ==================================================

    /// <summary>
    /// 书本品阶
    /// </summary>
    public int bookQuality { get; private set; }

    
    /// <summary>
    /// 书本id
    /// </summary>
    public int bookId { get; private set; }

    /// <summary>
    /// 数量
    /// </summary>
    public List<int> counts { get; private set; }

    /// <summary>
    /// 返回对象池
    /// </summary>
    public bool returnToPool { get; private set; }

    /// <summary>
    /// 随机位置
    /// </summary>
    public bool randomPos { get; private set; }
    #endregion

    #region 函数 ==================================================

    override public void initialize(Dictionary<string, object> parameters) {
        base.initialize(parameters);

        bookQuality = DictionaryConvert.intValue(parameters, "bookQuality");
        bookId = DictionaryConvert.intValue(parameters, "bookId");
        counts = DictionaryConvert.intListValue(parameters, "count");
        returnToPool = DictionaryConvert.boolValue(parameters, "returnToPool");
        randomPos = DictionaryConvert.boolValue(parameters, "randomPos");
    }
    #endregion
}
