/*
 * Holds the accessory instances of one grade on top of UnitSimpleData with an AccConfig. A fresh
 * reload leaves no instances. A reload from save rebuilds each instance from its "instances"
 * entry, pairing an AccInstanceConfig built from that entry's "config" and this grade's config.
 * createInstance appends a new random instance under an id the caller supplies; AccDataRoot hands
 * out those ids and keeps its own lookup in step. toCacheData writes id and the instance caches
 * into cacheData, which after a save load is the loaded dictionary itself.
 */
using System.Collections.Generic;

/// <summary>
/// 某一品阶的配饰数据：该品阶的配饰实例
/// 缓存格式：{ "id": 品阶, "instances": [AccInstanceData缓存...] }
/// </summary>
public class AccData : UnitSimpleData<AccConfig>
{
    public int id { get; private set; }

    public List<AccInstanceData> instanceDatas { get; private set; }

    public override void initialize()
    {
        base.initialize();
        // Called from the base constructor, so the list exists before any reload clears it.
        instanceDatas = new List<AccInstanceData>();
    }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        // The id always comes from the config, even when loading a save.
        id = config.id;
        instanceDatas.Clear();
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        id = config.id;
        instanceDatas.Clear();
        // A missing or non-list "instances" value gives null, and the grade then loads with no
        // instances.
        List<object> instances = DictionaryConvert.listValue(parameters, "instances");
        if (instances != null)
        {
            foreach (object item in instances)
            {
                Dictionary<string, object> itemData = ObjectConvert.toDictionary(item);
                AccInstanceConfig instanceConfig = new AccInstanceConfig();
                instanceConfig.reloadByData(DictionaryConvert.dictionaryValue(itemData, "config"), config);
                AccInstanceData instanceData = new AccInstanceData();
                instanceData.reloadByData(itemData, instanceConfig);
                instanceDatas.Add(instanceData);
            }
        }
    }

    /// <summary>
    /// 随机生成一个该品阶的配饰实例
    /// </summary>
    public AccInstanceData createInstance(int instanceId)
    {
        AccInstanceConfig instanceConfig = new AccInstanceConfig();
        instanceConfig.reloadDataByAccData(this);
        AccInstanceData instanceData = new AccInstanceData();
        instanceData.reloadByConfig(instanceConfig);
        // The id is set after reloadByConfig; uniqueness is the caller's job, and
        // AccDataRoot.createAccInstance provides it.
        instanceData.id = instanceId;
        instanceDatas.Add(instanceData);
        return instanceData;
    }

    public bool removeInstance(AccInstanceData instanceData)
    {
        // Removes by reference and returns false when the instance is not in this grade.
        return instanceDatas.Remove(instanceData);
    }

    public override Dictionary<string, object> toCacheData()
    {
        List<object> instances = new List<object>();
        foreach (AccInstanceData instanceData in instanceDatas)
        {
            instances.Add(instanceData.toCacheData());
        }
        // These keys are written into cacheData, overwriting the same keys in a dictionary that
        // came from a save load.
        cacheData["id"] = id;
        cacheData["instances"] = instances;
        return base.toCacheData();
    }
}
