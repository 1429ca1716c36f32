/*
 * Adds an integer id to NSObject: the dictionary form reads "id", and the keyed form loads the
 * dictionary and then takes the id from the key.
 */
using System.Collections.Generic;

/// <summary>
/// 带id的配置对象
/// </summary>
public class NSConfigObject : NSObject
{
    /// <summary>
    /// 配置id
    /// </summary>
    public int id { get; protected set; }

    /// <summary>
    /// 通过配置初始化，id取自配置中的"id"
    /// </summary>
    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        // A missing or unconvertible "id" gives 0.
        id = DictionaryConvert.intValue(parameters, "id");
    }

    /// <summary>
    /// 通过以id为键的配置初始化，id取自键
    /// </summary>
    public virtual void initialize(string key, Dictionary<string, object> parameters)
    {
        // Calls the virtual initialize so subclasses load their fields too; the id is set
        // afterwards, so the key wins over any "id" inside.
        initialize(parameters);
        id = ObjectConvert.toInt(key);
    }
}
