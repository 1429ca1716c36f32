/*
 * Pairs a config of type T with a save dictionary. reloadData picks reloadByConfig when there is
 * no save and reloadByData otherwise. Each path stores the config, sets cacheData (a new
 * dictionary, or the given one as is), calls the matching subclass hook and then updateValue.
 * Subclasses override the hooks to fill their fields, and override toCacheData to write fields
 * into cacheData before returning it.
 */
using System.Collections.Generic;

/// <summary>
/// 简单数据：一份配置 + 一份缓存数据(存档)
/// 无存档时通过配置重载，有存档时通过数据重载
/// </summary>
public class UnitSimpleData<T>
{
    /// <summary>
    /// 配置
    /// </summary>
    public T config { get; protected set; }

    /// <summary>
    /// 缓存数据(存档字典)
    /// </summary>
    public Dictionary<string, object> cacheData { get; protected set; }

    public UnitSimpleData()
    {
        // A virtual call in the constructor: a subclass override runs before the subclass
        // constructor body, which is where AccData and AccDataRoot create their collections.
        initialize();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void initialize()
    {
        cacheData = new Dictionary<string, object>();
    }

    /// <summary>
    /// 重载：无数据时通过配置，有数据时通过数据
    /// </summary>
    public void reloadData(Dictionary<string, object> parameters, T config)
    {
        if (parameters == null)
        {
            reloadByConfig(config);
        }
        else
        {
            reloadByData(parameters, config);
        }
    }

    /// <summary>
    /// 通过配置重载(新数据)
    /// </summary>
    public void reloadByConfig(T config)
    {
        this.config = config;
        cacheData = new Dictionary<string, object>();
        // cacheData is replaced before the hook runs, so a fresh reload never keeps an earlier
        // save's keys.
        reloadDataByConfig();
        updateValue();
    }

    /// <summary>
    /// 通过数据重载(读档)
    /// </summary>
    public void reloadByData(Dictionary<string, object> parameters, T config)
    {
        this.config = config;
        // The save dictionary is kept, not copied, and later toCacheData calls write into it.
        cacheData = parameters ?? new Dictionary<string, object>();
        reloadDataByData(cacheData);
        updateValue();
    }

    protected virtual void reloadDataByConfig()
    {
    }

    protected virtual void reloadDataByData(Dictionary<string, object> parameters)
    {
    }

    /// <summary>
    /// 重载后更新数值
    /// </summary>
    protected virtual void updateValue()
    {
    }

    /// <summary>
    /// 转成缓存数据
    /// </summary>
    public virtual Dictionary<string, object> toCacheData()
    {
        return cacheData;
    }
}
