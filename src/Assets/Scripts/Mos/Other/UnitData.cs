/*
 * Runtime state of one upgradable object: a UnitValueData per declared type, created by reflection
 * from the type's dataClass. One of the reload methods must run before values, config or
 * effectData are used, since only they fill them. effectData expects a type keyed "effect".
 * toCacheData writes into one reused dictionary per object.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 可升级对象的数据：每个数值类型一份UnitValueData
/// 缓存格式：{ "id": 配置id, 类型key: UnitValueData缓存 ... }
/// </summary>
public abstract class UnitData<T> where T : UnitConfig
{
    public int id { get; private set; }

    public T config { get; private set; }

    /// <summary>
    /// 数值类型
    /// </summary>
    public abstract UnitValueType[] types { get; }

    /// <summary>
    /// 各数值数据，键为类型的key
    /// </summary>
    public Dictionary<string, UnitValueData> values { get; private set; }

    /// <summary>
    /// 效果数值数据
    /// </summary>
    public UnitValueData effectData { get { return values["effect"]; } }

    public UnitData()
    {
        values = new Dictionary<string, UnitValueData>();
    }

    UnitValueData createValueData(UnitValueType type)
    {
        return (UnitValueData)Activator.CreateInstance(Type.GetType(type.dataClass));
    }

    /// <summary>
    /// 通过配置重载
    /// </summary>
    public void reloadDataByConfig(T config)
    {
        this.config = config;
        id = config.id;
        // Clearing first makes values reflect only the current types, not those from a previous
        // reload.
        values.Clear();
        foreach (UnitValueType type in types)
        {
            UnitValueData data = createValueData(type);
            data.reloadDataByConfig(config.values[type.key]);
            values[type.key] = data;
        }
    }

    /// <summary>
    /// 通过缓存数据重载
    /// </summary>
    public void reloadDataByData(Dictionary<string, object> parameters, T config)
    {
        this.config = config;
        id = config.id;
        values.Clear();
        foreach (UnitValueType type in types)
        {
            UnitValueData data = createValueData(type);
            Dictionary<string, object> valueData = DictionaryConvert.dictionaryValue(parameters, type.key);
            if (valueData != null)
            {
                // A type with a cached entry is restored from it; a type with no entry starts
                // fresh from its config, including a new random roll.
                data.reloadDataByData(valueData, config.values[type.key]);
            }
            else
            {
                data.reloadDataByConfig(config.values[type.key]);
            }
            values[type.key] = data;
        }
    }

    /// <summary>
    /// 通过缓存数据重载，配置按缓存中的id查找
    /// </summary>
    public void reloadDataByData(Dictionary<string, object> parameters, Dictionary<int, T> configs)
    {
        // The id stored in the cache selects the config; an id missing from configs makes the
        // dictionary indexer throw KeyNotFoundException.
        reloadDataByData(parameters, configs[DictionaryConvert.intValue(parameters, "id")]);
    }

    /// <summary>
    /// 缓存数据：每个对象一份，随toCacheData原地更新（上层按加载时的引用保存）
    /// </summary>
    readonly Dictionary<string, object> cacheData = new Dictionary<string, object>();

    public virtual Dictionary<string, object> toCacheData()
    {
        // The same dictionary is returned on each call with its keys overwritten, so a caller
        // holding the reference sees later updates.
        Dictionary<string, object> data = cacheData;
        data["id"] = id;
        foreach (KeyValuePair<string, UnitValueData> pair in values)
        {
            data[pair.Key] = pair.Value.toCacheData();
        }
        return data;
    }
}
