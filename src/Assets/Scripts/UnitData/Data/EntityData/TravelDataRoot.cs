/*
 * Keeps each travel route's progress: TravelData holds one route's counters, status and cooldown
 * end times, and TravelDataRoot keeps one TravelData per TravelConfig. On load, saved entries are
 * matched to configs by key, and configs with no saved data get fresh defaults from
 * reloadDataByConfig. The merged set is then written back into the cache map under "list".
 * Cooldowns are stored as absolute NTPManger times, so remaining time and progress are computed
 * when read rather than counted down. The public methods change the counters on reward collection,
 * adventures and resets, and toCacheData copies the fields back before the base call.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Saved as its int value and cast back on load, so these numbers must stay fixed.
/// </summary>
public enum TravelStatus
{
    Lock = 0,
    Unlock = 1,
    Traveling = 2,
}

public class TravelData : UnitSimpleData<TravelConfig>
{
    #region properties
    public int id
    {
        get;
        private set;
    }

    /// <summary>
    /// Absolute NTPManger time when the current travel ends; it is 0 after a reset, which makes
    /// remainingTime negative.
    /// </summary>
    public int cooldown
    {
        get;
        private set;
    }

    /// <summary>
    /// Counts rewards collected since the last adventure; addAdventure sets it back to 0.
    /// </summary>
    public int getCount
    {
        get;
        private set;
    }

    public int adventureCount
    {
        get;
        private set;
    }

    public int adventureCooldown
    {
        get;
        private set;
    }

    public TravelStatus status
    {
        get;
        private set;
    }

    public List<int> adventureList
    {
        get;
        private set;
    }

    public int remainingTime
    {
        get
        {
            // Negative once the end time has passed, or after updateCooldown sets cooldown to 0.
            return cooldown - NTPManger.Instance.time;
        }
    }

    public double process
    {
        get
        {
            // Percent of config.cooldown already elapsed: with config.cooldown 600 and 150 left,
            // 150/600 = 0.25 gives 75, and a negative remainder clamps to 0 and gives 100.
            return 100f * (1 - UnityEngine.Mathf.Clamp01((float)remainingTime / config.cooldown));
        }
    }

    public int adventureRemainingTime
    {
        get
        {
            return adventureCooldown - NTPManger.Instance.time;
        }
    }

    public bool canTriggerAdventure
    {
        get
        {
            // Both limits apply: with triggerAdventureCount 3 and adventureMaxCount 2, an
            // adventure opens after the third reward while fewer than two adventures have happened
            // since the last updateAdventureCooldown.
            return getCount >= config.triggerAdventureCount && adventureCount < config.adventureMaxCount;
        }
    }
    #endregion

    #region override methods
    /// <summary>
    /// Default state for a route with no saved data: locked, zero counters and cooldowns, and an
    /// empty adventure list.
    /// </summary>
    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();

        id = config.id;
        getCount = 0;
        adventureCount = 0;
        cooldown = 0;
        adventureCooldown = 0;
        status = TravelStatus.Lock;
        adventureList = new List<int>();
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        // Missing keys fall back to defaults, so an entry saved without an id takes config.id, and
        // a missing status reads as 0, which is Lock.
        id = DictionaryConvert.intValue(parameters, "id", config.id);
        getCount = DictionaryConvert.intValue(parameters, "getCount", 0);
        adventureCount = DictionaryConvert.intValue(parameters, "adventureCount", 0);
        cooldown = DictionaryConvert.intValue(parameters, "cooldown", 0);
        adventureCooldown = DictionaryConvert.intValue(parameters, "adventureCooldown", 0);
        status = (TravelStatus)DictionaryConvert.intValue(parameters, "status", 0);
        adventureList = DictionaryConvert.intListValue(parameters, "adventureList");
    }
    #endregion

    #region public methods
    public void unlock()
    {
        status = TravelStatus.Unlock;
    }

    /// <summary>
    /// Ends the current travel early by clearing the end time and returning to Unlock; getCount is
    /// left as it is.
    /// </summary>
    public void updateCooldown()
    {
        cooldown = 0;
        status = TravelStatus.Unlock;
    }

    public void updateAdventureCooldown()
    {
        // Starts the adventure cooldown from now and sets adventureCount back to 0, which reopens
        // the max-count condition in canTriggerAdventure.
        adventureCooldown = NTPManger.Instance.time + config.adventureCooldown;
        adventureCount = 0;
    }

    public void updateGetReward()
    {
        // Collecting a reward starts a new travel ending at now plus config.cooldown, and the
        // growing getCount feeds canTriggerAdventure.
        cooldown = NTPManger.Instance.time + config.cooldown;
        status = TravelStatus.Traveling;
        ++getCount;
    }

    public void addAdventure(TravelAdventureConfig config)
    {
        adventureList.Add(config.id);

        // Once the list holds as many ids as the config defines, it is emptied; with three
        // configured adventures, the third add clears it. Ids are not checked for duplicates, so
        // repeated ids also count toward that size.
        if (adventureList.Count >= this.config.adventureList.Count)
        {
            adventureList.Clear();
        }

        // Each adventure resets getCount, so the next one needs triggerAdventureCount new rewards.
        ++adventureCount;
        getCount = 0;
    }

    public override Dictionary<string, object> toCacheData()
    {
        cacheData["id"] = id;
        cacheData["getCount"] = getCount;
        cacheData["adventureCount"] = adventureCount;
        cacheData["cooldown"] = cooldown;
        cacheData["adventureCooldown"] = adventureCooldown;
        cacheData["status"] = (int)status;
        // The live list object is stored, not a copy.
        cacheData["adventureList"] = adventureList;

        return base.toCacheData();
    }
    #endregion
}

public class TravelDataRoot : UnitSimpleData<TravelConfigRoot>
{
    #region properties
    public TravelData[] travelDataList
    {
        get;
        private set;
    }

    public Dictionary<int, TravelData> travelDatas
    {
        get;
        private set;
    }
    #endregion

    #region override methods
    public override void initialize()
    {
        base.initialize();

        // Created here so that loadUserData can fill it; later reloads replace entries by id but
        // never clear the dictionary.
        travelDatas = new Dictionary<int, TravelData>();
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        // Saved routes sit under "list", keyed by config id.
        loadUserData(parameters, "list", travelDatas, config.travelConfigs);
    }

    protected override void updateValue()
    {
        base.updateValue();

        // The array is an id-ordered snapshot and matches travelDatas only as of this call.
        var list = DictionaryConvert.getValuesList(travelDatas);
        list.Sort(delegate (TravelData x, TravelData y)
        {
            return x.id.CompareTo(y.id);
        }
        );

        travelDataList = list.ToArray();
    }

    public override Dictionary<string, object> toCacheData()
    {
        // Refreshes each route's own cache fields before the root's base serialization runs.
        foreach (var item in travelDatas)
        {
            item.Value.toCacheData();
        }

        return base.toCacheData();
    }
    #endregion

    #region tool methods
    void loadUserData(Dictionary<string, object> parameters, string key, Dictionary<int, TravelData> cds, Dictionary<int, TravelConfig> ccs)
    {
        // When "list" is missing, the method goes straight to filling in defaults.
        var items = DictionaryConvert.dictionaryValue(parameters, key, null);
        if (items != null)
        {
            foreach (var item in items)
            {
                TravelConfig tc = null;
                // Saved entries whose key matches no config are dropped.
                if (!ccs.TryGetValue(ObjectConvert.toInt(item.Key), out tc))
                {
                    continue;
                }
                var cd = new TravelData();
                cd.reloadByData(ObjectConvert.toDictionary(item.Value), tc);
                // Stored under the loaded id, which defaults to config.id when the saved entry has
                // none.
                cds[cd.id] = cd;
            }
        }

        // A config with no loaded entry gets a default locked entry, so a route with no saved data
        // still has one.
        foreach (var item in ccs)
        {
            TravelData cd = null;
            if (!cds.TryGetValue(item.Key, out cd))
            {
                cd = new TravelData();
                cd.reloadByConfig(item.Value);
                cds[cd.id] = cd;
            }
        }

        // The merged set, new defaults included, is written back right away.
        cacheUserData(key, cds);
    }

    public void cacheUserData(string key, Dictionary<int, TravelData> cds)
    {
        var param = new Dictionary<string, object>();
        foreach (var item in cds)
        {
            // Keys are ids turned into strings, matching what loadUserData parses back with
            // ObjectConvert.toInt.
            param[item.Key.ToString()] = item.Value.toCacheData();
        }
        cacheData[key] = param;
    }
    #endregion
}
