/*
 * Owns every accessory grade and a flat lookup of all accessory instances by instance id. Fresh
 * data and save data both go through loadUserData, which builds one AccData per grade in
 * config.configs, from the matching "acc" entry when one exists and from config otherwise. It then
 * indexes their instances. createAccInstance raises maxId and passes it down as the new instance
 * id, so both the grade list and the flat lookup get the instance. removeAccInstance takes it out
 * of both. toCacheData saves maxId and each grade under its key as a string.
 */
using System.Collections.Generic;

/// <summary>
/// 配饰数据根节点：各品阶数据、全部配饰实例
/// 缓存格式：{ "maxId": 最大实例id, "acc": { 品阶: AccData缓存 } }
/// </summary>
public class AccDataRoot : UnitSimpleData<AccConfigRoot>
{
    /// <summary>
    /// 当前最大的实例id
    /// </summary>
    public int maxId { get; private set; }

    /// <summary>
    /// 各品阶数据
    /// </summary>
    public Dictionary<int, AccData> accDatas { get; private set; }

    /// <summary>
    /// 全部配饰实例，按实例id
    /// </summary>
    public Dictionary<int, AccInstanceData> accInstanceDatas { get; private set; }

    public override void initialize()
    {
        base.initialize();
        accDatas = new Dictionary<int, AccData>();
        accInstanceDatas = new Dictionary<int, AccInstanceData>();
    }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        maxId = 0;
        // Passing null makes every dictionaryValue lookup return null, so every grade is loaded
        // from config and has no instances.
        loadUserData(null);
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        // A missing maxId gives 0, so ids handed out after loading start from 1.
        maxId = DictionaryConvert.intValue(parameters, "maxId", 0);
        loadUserData(DictionaryConvert.dictionaryValue(parameters, "acc"));
    }

    private void loadUserData(Dictionary<string, object> datas)
    {
        accDatas.Clear();
        accInstanceDatas.Clear();
        // Only grades in the config are loaded; saved grades that are not in the config are
        // dropped.
        foreach (var pair in config.configs)
        {
            AccData accData = new AccData();
            // Save keys are grade ids as strings: grade 3 is read from "3", matching toCacheData.
            Dictionary<string, object> data = DictionaryConvert.dictionaryValue(datas, pair.Key.ToString());
            if (data != null)
            {
                accData.reloadByData(data, pair.Value);
            }
            else
            {
                accData.reloadByConfig(pair.Value);
            }
            accDatas[pair.Key] = accData;
            foreach (AccInstanceData instanceData in accData.instanceDatas)
            {
                // If two grades hold the same instance id, the one loaded later overwrites the
                // earlier one in the lookup.
                accInstanceDatas[instanceData.id] = instanceData;
            }
        }
    }

    public AccData getAccData(int id)
    {
        return DictionaryConvert.objectValue(accDatas, id, (AccData)null);
    }

    /// <summary>
    /// 生成一个配饰实例
    /// </summary>
    public AccInstanceData createAccInstance(AccData accData)
    {
        // Increments before use: with maxId 7 the new instance gets id 8, and maxId stays 8 for
        // saving.
        maxId++;
        AccInstanceData instanceData = accData.createInstance(maxId);
        accInstanceDatas[instanceData.id] = instanceData;
        return instanceData;
    }

    /// <summary>
    /// 移除配饰实例(出售、分解)
    /// </summary>
    public void removeAccInstance(AccInstanceData instanceData)
    {
        // The grade is found through the instance's config chain; if that grade is missing, only
        // the flat lookup entry is removed.
        accInstanceDatas.Remove(instanceData.id);
        AccData accData = getAccData(instanceData.config.config.id);
        if (accData != null)
        {
            accData.removeInstance(instanceData);
        }
    }

    public override Dictionary<string, object> toCacheData()
    {
        Dictionary<string, object> datas = new Dictionary<string, object>();
        foreach (var pair in accDatas)
        {
            // Each grade writes itself into its own cacheData, so saving also refreshes the
            // grades' dictionaries.
            datas[pair.Key.ToString()] = pair.Value.toCacheData();
        }
        cacheData["maxId"] = maxId;
        cacheData["acc"] = datas;
        return base.toCacheData();
    }
}
