/*
 * Owns the runtime state of all order pools and orders and keeps it in step with OrderConfigRoot
 * and the save cache. Loading, from config alone or from saved data, fills pool data first and
 * order data second; it builds fresh entries for configs the save lacks and then re-caches the
 * result. updateValue rebuilds the lookup arrays, groups pools by type and reassigns each order to
 * its pool's sorted list, so it must run before updateByNtpTime or the per-pool lists are used.
 * toCacheData refreshes every child's cache before the base class writes its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OrderDataRoot :UnitSimpleData<OrderConfigRoot>
{
    public Dictionary<int, OrderPoolData> orderPoolDatas { get; private set; }
    public OrderPoolData[] orderPoolDataArray { get; private set; }

    public Dictionary<int, OrderData> orderDatas { get; private set; }

    public OrderData[] orderDataArray { get; private set; }


    /// <summary>
    /// Maps each pool config type to the pool data of that type; rebuilt in updateValue.
    /// </summary>
    public Dictionary<string,List<OrderPoolData>> poolTypeDatas { get; private set; }


    public OrderPoolData getPoolData(int id)
    {
        // Uses the indexer, so an unknown pool id throws KeyNotFoundException.
        return orderPoolDatas[id];
    }


    public OrderData getOrderData(int id)
    {
        return orderDatas[id];
    }

    public List<OrderData> getOrderDatas(int pool)
    {
        return getPoolData(pool).orderDatas;
    }

    public List<OrderData> getShowOrderDatas(int pool)
    {
        // FindAll returns a new list, so sorting it by id leaves the pool's own order list
        // untouched; only orders with status 1 or 3 are returned.
        var tempOrderDatas = getOrderDatas(pool).FindAll(x => x.status == 1 || x.status == 3);
        tempOrderDatas.Sort((x, y) => x.id.CompareTo(y.id));
        return tempOrderDatas;
    }


    public override void initialize()
    {
        base.initialize();
        orderPoolDatas = new Dictionary<int, OrderPoolData>();
        orderDatas = new Dictionary<int, OrderData>();

        poolTypeDatas = new Dictionary<string, List<OrderPoolData>>();
    }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        // Pools are loaded before orders, with no saved parameters, so the entries come from
        // config defaults.
        loadPoolData(null, "pool", orderPoolDatas, config.orderPoolConfigs);
        loadOrderData(null,"order", orderDatas, config.orderConfigs);
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        loadPoolData(parameters, "pool", orderPoolDatas, config.orderPoolConfigs);
        loadOrderData(parameters, "order", orderDatas, config.orderConfigs);
    }

    protected override void updateValue()
    {
        base.updateValue();
        orderPoolDataArray = DictionaryConvert.getValues(orderPoolDatas);
        orderDataArray = DictionaryConvert.getValues(orderDatas);

        // Cleared first so that repeated calls do not list a pool twice under its type.
        poolTypeDatas.Clear();
        foreach (var keyValue in orderPoolDatas)
        {
            var tempType = keyValue.Value.config.type;
            List<OrderPoolData> tempPoolDatas = null;
            if(!poolTypeDatas.TryGetValue(tempType,out tempPoolDatas))
            {
                tempPoolDatas = new List<OrderPoolData>();
                poolTypeDatas[tempType] = tempPoolDatas;
            }
            tempPoolDatas.Add(keyValue.Value);
        }

        // Each pool's order list is emptied before reassignment; without this, every updateValue
        // call would append the same orders again.
        foreach (var keyValue in orderPoolDatas)
        {
            keyValue.Value.orderDatas.Clear();
        }

        foreach (var keyValue in orderDatas)
        {
            var tempPool = keyValue.Value.config.pool;
            // getPoolData throws if an order names a pool id that has no loaded pool data.
            var tempPoolData = getPoolData(tempPool);
            tempPoolData.orderDatas.Add(keyValue.Value);            
        }

        foreach (var keyValue in orderPoolDatas)
        {
           keyValue.Value.sortOrderDatas();
        }
    }

    public override Dictionary<string, object> toCacheData()
    {
        foreach (var data in orderPoolDatas)
        {
            data.Value.toCacheData();
        }

        foreach (var data in orderDatas)
        {
            data.Value.toCacheData();
        }
        return base.toCacheData();
    }

    void loadPoolData(Dictionary<string, object> parameters,string key, Dictionary<int, OrderPoolData> cds, Dictionary<int, OrderPoolConfig> ccs)
    {
       
        // A saved entry is used only when a config with the same id still exists; saved pools
        // without a config are dropped.
        var tempDictionary = DictionaryConvert.dictionaryValue(parameters, key);
        if(tempDictionary != null)
        {
            foreach (var keyValue in tempDictionary)
            {
                OrderPoolConfig tempConfig;
                var tempKey = ObjectConvert.toInt(keyValue.Key);
                if(ccs.TryGetValue(tempKey, out tempConfig))
                {
                    OrderPoolData data = new OrderPoolData();
                    data.reloadByData(ObjectConvert.toDictionary(keyValue.Value), ccs[tempKey]);
                    cds[data.id] = data;
                }
            }
        }

        // Any config the save lacks gets fresh data built from config alone.
        foreach (var keyValue in ccs)
        {
            OrderPoolData data = null;
            if (!cds.TryGetValue(keyValue.Key, out data))
            {
                data = new OrderPoolData();
                data.reloadByConfig(keyValue.Value);
                cds[data.id] = data;
            }
        }

        // Rewrites this key's cache entry from the merged data, so the cache matches what was
        // loaded.
        cachePoolData(key, cds);
    }

    /// <summary>
    /// Keys the cache by each int key written as a string, which loadPoolData turns back into an
    /// int with ObjectConvert.toInt when it reads saved data.
    /// </summary>
    public void cachePoolData(string key, Dictionary<int, OrderPoolData> cds)
    {
        Dictionary<string, object> tempCache = new Dictionary<string, object>();
        foreach (var keyValue in cds)
        {
            tempCache[keyValue.Key.ToString()] = keyValue.Value.toCacheData();
        }
        cacheData[key] = tempCache;
    }

    /// <summary>
    /// Applies the same merge as loadPoolData to orders: a saved order keeps its state only if its
    /// config still exists, and missing orders are built from config.
    /// </summary>
    void loadOrderData(Dictionary<string, object> parameters,string key, Dictionary<int, OrderData> cds, Dictionary<int, OrderConfig> ccs)
    {
        var tempDictionary = DictionaryConvert.dictionaryValue(parameters, key);
        if (tempDictionary != null)
        {
            foreach (var keyValue in tempDictionary)
            {
                OrderConfig tempConfig;
                var tempKey = ObjectConvert.toInt(keyValue.Key);
                if (ccs.TryGetValue(tempKey, out tempConfig))
                {
                    OrderData data = new OrderData();
                    data.reloadByData(ObjectConvert.toDictionary(keyValue.Value), ccs[ObjectConvert.toInt(keyValue.Key)]);
                    cds[data.id] = data;
                }
            }
        }

        foreach (var keyValue in ccs)
        {
            OrderData data = null;
            if (!cds.TryGetValue(keyValue.Key, out data))
            {
                data = new OrderData();
                data.reloadByConfig(keyValue.Value);
                cds[data.id] = data;
            }
        }

        cacheOrderData(key, cds);
    }

    public void cacheOrderData(string key, Dictionary<int, OrderData> cds)
    {
        Dictionary<string, object> tempCache = new Dictionary<string, object>();
        foreach (var keyValue in cds)
        {
            tempCache[keyValue.Key.ToString()] = keyValue.Value.toCacheData();
        }
        cacheData[key] = tempCache;
    }

    public bool updateByNtpTime(int ntpTime)
    {
        bool hasUpdate = false;
        // The loop updates every pool and does not stop at the first change; the method returns
        // true if any pool reported an update. orderPoolDataArray comes from updateValue, so
        // updateValue must have run first.
        foreach (var poolTempData in orderPoolDataArray)
        {
            if (poolTempData.updateByNtpTime(ntpTime))
            {
                hasUpdate = true;
            }
        }

        return hasUpdate;
    }
}
