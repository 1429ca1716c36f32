/*
 * Keeps one ResourceConfig and one ResourceData per resource id, both keyed by the integer form of
 * the config's keys. Config load fills the config table. User data load then creates a data entry
 * for every configured id, using saved values where present and start values otherwise. Save
 * writes each entry back under its id, and the cost helpers read those entries.
 */
using System.Collections.Generic;
using GameHTTP;

sealed class ResourceDataHandler : DataHandler<ResourceDataHandler>
{
    public const string WebSocketModuleResource     = "Resource";

    private Dictionary<int, ResourceConfig> _resourceConfigs;
    private Dictionary<int, ResourceData> _resourceDatas;
    public Dictionary<int, ResourceData> resourceDatas { get { return _resourceDatas; } }

    protected override void OnInit()
    {
        _resourceConfigs = new Dictionary<int, ResourceConfig>();
        _resourceDatas = new Dictionary<int, ResourceData>();
        _configRelativeURL = "resource.json";
        _tableName = "resource";
    }

    /// <summary>
    /// Drops runtime resource values and the ObjectDataHandler entries of type "resource"; configs
    /// stay loaded.
    /// </summary>
    public override void CleanCacheData()
    {
        _resourceDatas.Clear();

        ConfigHandler<ObjectDataHandler>.Instance.CleanDataByType("resource");
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        // Clearing first lets a config reload run again, since Add would throw on an id already
        // present.
        _resourceConfigs.Clear();
        Dictionary<string, object> dic = DictionaryConvert.dictionaryValue(_config, "config");
        foreach (KeyValuePair<string, object> kvp in dic)
        {
            ResourceConfig resourceConfig = new ResourceConfig();
            _resourceConfigs.Add(ObjectConvert.toInt(kvp.Key), resourceConfig);
            resourceConfig.ReloadConfig(ObjectConvert.toDictionary(kvp.Value));
        }
    }

    protected override void OnLoadUserData()
    {
        // Iterates configured ids, not saved ones, so saved entries for ids missing from the
        // config are not loaded. _resourceDatas must be empty first, because Add throws on a
        // repeated id.
        Dictionary<string, object> resources = DictionaryConvert.dictionaryValue(_config, "config");
        Dictionary<string, object> userResources = DictionaryConvert.dictionaryValue(_userData, "main");
        foreach (KeyValuePair<string, object> kvp in resources)
        {
            ResourceData resourceData = new ResourceData();
            _resourceDatas.Add(ObjectConvert.toInt(kvp.Key), resourceData);

            object userResource = null;
            if (userResources != null && userResources.TryGetValue(kvp.Key, out userResource))
                resourceData.ReloadData(ObjectConvert.toDictionary(userResource));
            else
            {
                // With no saved entry, this takes initData.main[id]. If that is absent too, it
                // starts from a dictionary holding only the id as a string, e.g. {"id": "5"}.
                Dictionary<string, object> dic = DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(_config, "initData"), "main"), kvp.Key);
                if (dic == null)
                    dic = new Dictionary<string, object> { { "id", kvp.Key } };
                resourceData.ReloadData(dic);
            }
        }
    }

    public override void SaveCacheData()
    {
        // Saved values go under "main", keyed by the id's string form (id 5 becomes "5"), matching
        // the keys read at load. The entry is created if absent.
        Dictionary<string, object> dic = DictionaryConvert.dictionaryValue(_userData, "main");
        if (dic == null)
            _userData["main"] = dic = new Dictionary<string, object>();

        foreach (KeyValuePair<int, ResourceData> kvp in _resourceDatas)
        {
            dic[kvp.Key.ToString()] = kvp.Value.Data;
        }
        base.SaveCacheData();
    }

    public ResourceConfig GetCacheConfig(int id)
    {
        return DictionaryConvert.objectValue(_resourceConfigs, id, (ResourceConfig)null);
    }

    public ResourceData GetCacheData(int id)
    {
        return DictionaryConvert.objectValue(_resourceDatas, id, (ResourceData)null);
    }

    /// <summary>
    /// Requires id to be loaded: GetCacheData returns null for an unknown id, and this call would
    /// then throw.
    /// </summary>
    public bool CheckEnough(int id, double cost)
    {
        return GetCacheData(id).CheckEnough(cost);
    }

    public double GetLackCount(int id, double cost)
    {
        double lackCount = GetCacheData(id).GetLackCount(cost);
        return lackCount;
    }

    public void resetResource(int id)
    {
        ResourceData resourceData = GetCacheData(id);
        var initData = DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(_config, "initData"), "main"), id.ToString());

        resourceData.ReloadData(initData);
    }
}
