/*
 * Holds the runtime state of one order built on its OrderConfig: a status code, a reward and cost,
 * a rate and a refresh timestamp. reloadDataByConfig resets the status to 0 and generateOrder sets
 * it to 1. soldoutOrder sets it to 2, and when the config has a positive refreshTime it moves
 * straight on to 3 with a refresh deadline. reloadDataByData restores the state from saved data
 * and toCacheData writes it back.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class OrderData : UnitSimpleData<OrderConfig>
{
    public int id { get; private set; }

    public int status { get; private set; }

    public int index { get; private set; } //索引 用于第一个订单取值

    public int refreshTime { get; private set; }       //刷新时间

    public ObjectKeyCount reward { get; private set; }       //获得物体的Key和数量
    
    public ObjectKeyCount cost { get; private set; }        //使用的物体Key和数量
    public double rate { get; private set; }
    public Dictionary<string, object> rewardDict { get; private set; }
    public Dictionary<string, object> costDict { get; private set; }
    public ObjectConfig costObjConfig { get; private set; }

    public bool canRefresh
    {
        get
        {
            // True only for status 3 once the NTP time reaches refreshTime.
            return status == 3 && refreshTime <= NTPManger.Instance.time;
        }
    }

    public int refreshRemainTime
    {
        get
        {
            // Clamped at zero: refreshTime 1000 at time 1030 gives 0, not -30.
            return Mathf.Max(0,refreshTime - NTPManger.Instance.time);
        }
    }

    public bool needShowRate
    {
        get
        {
            // Only sold-chip orders in pool 2 show their rate.
            return config.type == OrderType.SoldChip && config.pool == OrderPoolId.Dashu2;
        }
    }


    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        id = config.id;
        status = 0;
        refreshTime = 0;
        rate = 0;
        index = 0;
        rewardDict = new Dictionary<string, object>();
        reward = null;
        costDict = new Dictionary<string, object>();
        cost = null;
        costObjConfig = null;
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        id = DictionaryConvert.intValue(parameters, "id");
        status = DictionaryConvert.intValue(parameters, "status");
        refreshTime = DictionaryConvert.intValue(parameters, "refreshTime");
        index = DictionaryConvert.intValue(parameters, "index");

        rewardDict = new Dictionary<string, object>();
        var tempReward = DictionaryConvert.dictionaryValue(parameters, "reward");

        // An empty stored reward means none was set, because toCacheData saves an empty dictionary
        // when reward is null; the same holds for cost below.
        if(!tempReward.isEmpty())
        {
            reward = new ObjectKeyCount(tempReward);
        }
        else
        {
            reward = null;
        }



        costDict = new Dictionary<string, object>();
        var tempCost = DictionaryConvert.dictionaryValue(parameters, "cost");

        // costObjConfig is only resolved here when a cost exists.
        if (!tempCost.isEmpty())
        {
            cost = new ObjectKeyCount(tempCost);
            costObjConfig = cost.ObjectConfig;
        }
        else
        {
            cost = null;
        }

        rate = DictionaryConvert.doubleValue(parameters, "rate");
    }

    protected override void updateValue()
    {
        base.updateValue();

    }

    /// <summary>
    /// Only the reward is scaled by rate, so a reward count of 40 with rate 1.5 becomes 60. The
    /// cost is copied as given, and the status becomes 1 with no refresh deadline.
    /// </summary>
    public void generateOrder(ObjectKeyCount reward, ObjectKeyCount cost, int index = 0, double rate = 1)
    {
        this.rate = rate;
        this.index = index;
        this.reward = new ObjectKeyCount(reward.Key, reward.Count * this.rate);

        this.cost = new ObjectKeyCount(cost);
        costObjConfig = this.cost.ObjectConfig;
        status = 1;
        refreshTime = 0;
    }

    /// <summary>
    /// With a config refreshTime of 0 or less the order stays at status 2, which
    /// OrderDataRoot.getShowOrderDatas does not list.
    /// </summary>
    public void soldoutOrder()
    {
        status = 2;
        if (config.refreshTime > 0)
        {
            refreshOrder();
        }
    }

    void refreshOrder()
    {
        status = 3;
        if (config.refreshTime > 0)
        {
            // The deadline is absolute: time 5000 plus a refreshTime of 600 gives 5600.
            refreshTime = NTPManger.Instance.time + config.refreshTime;
        }
        else
        {
            refreshTime = 0;
        }
    }


    public override Dictionary<string, object> toCacheData()
    {
        cacheData["id"] = id;
        cacheData["status"] = status;
        cacheData["refreshTime"] = refreshTime;
        cacheData["index"] = index;
        // The key and count are written only when reward or cost exists, so a missing value is
        // saved as an empty dictionary.
        if(reward != null)
        {
            rewardDict["key"] = reward.Key;
            rewardDict["count"] = reward.Count;
        }
        
        if(cost != null)
        {
            costDict["key"] = cost.Key;
            costDict["count"] = cost.Count;
        }

        cacheData["reward"] = rewardDict;
        cacheData["cost"] = costDict;
        cacheData["rate"] = rate;

        return base.toCacheData();
    }
}
