/*
 * Builds adventure task pool data keyed by pool id from the config map and, when given, from saved
 * data. Both reload paths fill poolDatas through loadUserData, which then stores each pool's cache
 * form under "pool" in cacheData. initialize must run first so poolDatas exists.
 */
using System.Collections.Generic;

public class TaskAdventureDataRoot: UnitSimpleData<TaskAdventureConfigRoot>
{
    public Dictionary<int, TaskAdventurePoolData> poolDatas { get; private set; }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for an id with no pool.
    /// </summary>
    public TaskAdventurePoolData adventurePoolData(int id) { return poolDatas[id]; }


    public override void initialize()
    {
        base.initialize();

        poolDatas = new Dictionary<int, TaskAdventurePoolData>();
    }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();

        // With null parameters, pools are expected to come from the config pass in loadUserData.
        loadUserData(null, "pool", poolDatas, config.Config);
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        loadUserData(parameters, "pool", poolDatas, config.Config);
    }

    protected override void updateValue()
    {
        base.updateValue();
    }

    public override Dictionary<string, object> toCacheData()
    {
        foreach (var kvp in poolDatas)
        {
            kvp.Value.toCacheData();
        }

        return base.toCacheData();
    }
    
    private void loadUserData(Dictionary<string, object> parameters, string key, Dictionary<int, TaskAdventurePoolData> cds, Google.Protobuf.Collections.MapField<int, TaskAdventurePoolConfig> ccs)
    {
        var userDict = DictionaryConvert.dictionaryValue(parameters, key, null);
        if (userDict != null)
        {
            foreach (var kvp in userDict)
            {
                var k = ObjectConvert.toInt(kvp.Key);
                TaskAdventurePoolConfig cc;
                // Saved entries whose id has no config are skipped.
                if (ccs.TryGetValue(k, out cc))
                {
                    var cd = new TaskAdventurePoolData();
                    cd.reloadByData(ObjectConvert.toDictionary(kvp.Value), ccs[k]);
                    cds[k] = cd;
                }
            }
        }

        // Config pools with no saved data get fresh config-built data. For example, saved {1} and
        // config {1,2} give pool 1 from data and pool 2 from config. cds is not cleared, so
        // entries from an earlier reload stay.
        foreach (var kvp in ccs)
        {
            TaskAdventurePoolData cd;
            if (!cds.TryGetValue(kvp.Key, out cd))
            {
                cd = new TaskAdventurePoolData();
                cd.reloadByConfig(kvp.Value);
                cds[kvp.Key] = cd;
            }
        }

        cacheCategoryData(key, cds);
    }

    public void cacheCategoryData(string key, Dictionary<int, TaskAdventurePoolData> cds)
    {
        var dict = new Dictionary<string, object>();
        foreach (var kvp in cds)
        {
            // Ids become string keys to match the string-keyed cache dictionary.
            dict[kvp.Key.ToString()] = kvp.Value.toCacheData();
        }
        cacheData[key] = dict;
    }
}
