/*
 * Holds each chest's runtime data keyed by id, plus a red-point flag, and mirrors both into the
 * cache dictionary. On a fresh load or a saved-data load, loadData builds a ChestData for each
 * saved chest that still has a config. It also adds a default chest for each config without saved
 * data, then stores all chests' cache data under "chest". updateValue rebuilds chestDataList
 * sorted by id. Changing the red point through updateHadRedPoint notifies changeRedPointEvent
 * listeners and rewrites the cache.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
using UnityEngine.Events;

public class
    ChestDataRoot : UnitSimpleData<ChestConfigRoot>
{
    public event OnCustomAction changeRedPointEvent;
    public Dictionary<int, ChestData> chestDatas {
        get;
        private set;
    }

    public List< ChestData > chestDataList {
        get;
        private set;
    }

    /// <summary>
    /// Uses the dictionary indexer, so an id with no chest throws KeyNotFoundException.
    /// </summary>
    public ChestData getChestData(int id) {
        return this.chestDatas [id];
    }

    public UpdateTimeObject updateTimeObject {
        get;
        private set;
    }

    public bool hadRedPoint {
        get;
        private set;
    }

    public bool oldDataByHadRedPoint {
        get;
        private set;
    }

    public override void initialize() {
        base.initialize();
        this.chestDatas = new Dictionary <int, ChestData> ();
    }

    public void updateHadRedPoint (bool ret) {
        this.hadRedPoint = ret;
        if (this.changeRedPointEvent != null) {
            this.changeRedPointEvent();
        }
        this.toCacheData();
    }
    protected override void reloadDataByConfig() {
        base.reloadDataByConfig();
        this.loadData (null, "chest", this.chestDatas, this.config.chestConfigs);
        // A player with no saved chest data starts with the red point on.
        this.hadRedPoint = true;
        Debug.Log($"宝箱红点 reloadDataByConfig this.hadRedPoint {this.hadRedPoint}");
        this.toCacheData();
    }
    protected override void reloadDataByData(Dictionary<string, object> parameters) {
        base.reloadDataByData(parameters);
        this.loadData(parameters, "chest", this.chestDatas, this.config.chestConfigs);
        this.hadRedPoint = DictionaryConvert.boolValue(parameters, "hadRedPoint", false);
        // When saved data lacks the key, oldDataByHadRedPoint is set, since hadRedPoint alone
        // reads false either way.
        if (!parameters.ContainsKey("hadRedPoint")) {
            this.oldDataByHadRedPoint = true;
        }
        Debug.Log($"宝箱红点 reloadDataByData this.hadRedPoint {this.hadRedPoint}");
    }
    protected override void updateValue()
    {
        base.updateValue();
        this.chestDataList = DictionaryConvert.getValuesList<int, ChestData>(this.chestDatas);
        this.chestDataList.Sort((x, y) =>
        {
            return x.id.CompareTo(y.id);
        });

    }
    public override Dictionary<string, object> toCacheData()
    {
        // Refreshes each chest's own cache data before writing the flag and handing off to the
        // base.
        foreach(var item in this.chestDatas)
        {
            item.Value.toCacheData();
        }
        this.cacheData["hadRedPoint"] = this.hadRedPoint;
        Debug.Log($"宝箱红点 toCacheData this.hadRedPoint {this.hadRedPoint}");
        return base.toCacheData();
    }
    /// <summary>
    /// Builds the same string-keyed map as cacheChestData and stores it under the given key.
    /// </summary>
    public void cachePoolData(string key, Dictionary<int, ChestData> cds)
    {
        Dictionary<string, object> cacheDatasTemp = new Dictionary<string, object>();
        foreach(var item in cds)
        {
            cacheDatasTemp[item.Key.ToString()] = item.Value.toCacheData();
        }
        this.cacheData[key] = cacheDatasTemp;
    }
    /// <summary>
    /// Saved chests are keyed by id as strings, and keys that parse to an id with no config are
    /// skipped. Each ChestData is stored under its own id rather than under the key.
    /// </summary>
    private void loadData(Dictionary<string, object> parameters, string key, Dictionary<int, ChestData> cds, Dictionary<int, ChestConfig> ccs)
    {
        Dictionary<string, object> data = DictionaryConvert.dictionaryValue(parameters, key);
        if(data != null)
        {
            foreach (var value1 in data)
            {
                ChestConfig cc;
                if (!ccs.TryGetValue(ObjectConvert.toInt(value1.Key, 0), out cc))
                {
                    continue;
                }
                ChestData cd = new ChestData();
                cd.reloadByData(ObjectConvert.toDictionary(value1.Value), cc);
                cds[cd.id] = cd;
            }
        }
        // A second pass adds a default chest for each config id not already present in cds.
        foreach (var value1 in ccs)
        {
            ChestData cd = null;
            if (!cds.TryGetValue(value1.Key, out cd))
            {
                cd = new ChestData();
                cd.reloadByConfig(value1.Value);
                cds[(cd.id)] = cd;
            }

        }
        this.cacheChestData(key, cds);
    }
    public void cacheChestData(string key, Dictionary<int, ChestData> cds)
    {
        Dictionary<string, object> cacheDatasTemp = new Dictionary<string, object>();
        foreach (var item in cds)
        {
            cacheDatasTemp[item.Key.ToString()] = item.Value.toCacheData();
        }
        this.cacheData[key] = cacheDatasTemp;
    }

}
