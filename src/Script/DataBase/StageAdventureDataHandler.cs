/*
 * Loads the stage-adventure pool config from protobuf bytes and keeps one StageAdventurePoolData
 * per pool, keyed by pool id. User data load clears the table, rebuilds it from the saved "main"
 * entry and the config, and writes the result straight back into the cache.
 */
using System.Collections.Generic;
using GameHTTP;

public class StageAdventureDataHandler : DataHandler<StageAdventureDataHandler>
{
    public StageAdventureConfigRoot configRoot { get; private set; }
    public Dictionary<int, StageAdventurePoolData> dataRoot { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "stageAdventure.bytes";
        _tableName = "stageAdventure";
        // The config is protobuf; OnLoadConfig parses textAsset.bytes with the generated parser.
        isProtobuf = true;

        dataRoot = new Dictionary<int, StageAdventurePoolData>();
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        configRoot = StageAdventureConfigRoot.Parser.ParseFrom(textAsset.bytes);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        // The dictionary is created once in OnInit and reused, so it is cleared before each
        // reload.
        dataRoot.Clear();
        loadUserData("main", dataRoot, configRoot.Config);
    }

    public override void SaveCacheData()
    {
        foreach (var item in dataRoot)
        {
            item.Value.toCacheData();
        }
        base.SaveCacheData();
    }

    public StageAdventurePoolConfig getConfig(int poolId)
    {
        return configRoot.getConfig(poolId);
    }

    public StageAdventurePoolData getData(int poolId)
    {
        return dataRoot.objectValue(poolId, (StageAdventurePoolData)null);
    }

    /// <summary>
    /// Saved pools are kept only if their id is still in the config, and config pools never saved
    /// get data built from config. With config pools 1 and 2 and saved keys "2" and "9", pool 9 is
    /// dropped, pool 2 comes from the save and pool 1 from config, and both are written back under
    /// key.
    /// </summary>
    private void loadUserData(string key, Dictionary<int, StageAdventurePoolData> cds, Google.Protobuf.Collections.MapField<int, StageAdventurePoolConfig> ccs)
    {
        Dictionary<string, object> userData = DictionaryConvert.dictionaryValue(_userData, key);
        if (userData != null)
            foreach (KeyValuePair<string, object> kvp in userData)
            {
                int id = ObjectConvert.toInt(kvp.Key);
                StageAdventurePoolConfig config = null;
                if (ccs.TryGetValue(id, out config))
                {
                    StageAdventurePoolData data = new StageAdventurePoolData();
                    data.reloadByData(ObjectConvert.toDictionary(kvp.Value), config);
                    cds[data.id] = data;
                }
            }

        foreach (var item in ccs)
        {
            StageAdventurePoolData data = null;
            if (!cds.TryGetValue(item.Key, out data))
            {
                data = new StageAdventurePoolData();
                data.reloadByConfig(item.Value);
                cds[data.id] = data;
            }
        }
        cacheUserData(key, cds);
    }

    public void cacheUserData(string key, Dictionary<int, StageAdventurePoolData> cds)
    {
        Dictionary<string, object> items = new Dictionary<string, object>();
        foreach (var item in cds)
        {
            items[item.Key.ToString()] = item.Value.toCacheData();
        }
        _userData[key] = items;
    }
}
