/*
 * Keeps a cache dictionary next to the config id. The constructor starts with an empty one, and
 * initialize with a dictionary adopts that dictionary itself, or a new empty one for null.
 * toCacheData returns the same object.
 */
using System.Collections.Generic;

/// <summary>
/// 可缓存的数据对象：通过字典初始化，转成缓存字典
/// </summary>
public class UnitCacheData : NSConfigObject
{
    /// <summary>
    /// 缓存数据
    /// </summary>
    public Dictionary<string, object> cacheData { get; private set; }

    public UnitCacheData()
    {
        initialize();
    }

    /// <summary>
    /// 无数据初始化
    /// </summary>
    public virtual void initialize()
    {
        cacheData = new Dictionary<string, object>();
    }

    /// <summary>
    /// 通过数据初始化
    /// </summary>
    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        // The dictionary is adopted, not copied, so changes through cacheData also show in the
        // caller's dictionary.
        cacheData = parameters ?? new Dictionary<string, object>();
    }

    /// <summary>
    /// 转成缓存数据
    /// </summary>
    public virtual Dictionary<string, object> toCacheData()
    {
        return cacheData;
    }
}
