/*
 * Tracks one resource's current amount. ReloadData() copies server fields into Data, reads id and
 * count, and looks up the matching ResourceConfig, which supplies Limit, Url and the object
 * config. ReloadCount() sets the amount, capping it at a positive Limit. CheckEnough() and
 * GetLackCount() compare a cost against Count.
 */
using System.Collections.Generic;

/// <summary>
/// 资源数据
/// </summary>
public class ResourceData : IObjectCount
{
    private Dictionary<string, object> _data = new Dictionary<string, object>();

    public const int TotalResourceGold = 0;
    public const int ResourceGold = 1;
    public const int ResourceGem = 2;
    public const int ResourceEnergy = 3;
    public const int ResourceIron = 4;
    public const int ResourceGoodEvil = 5;
    public const int ResourceContribution = 6;
    public const int ResourceHonor = 7;
    public const int ResourceKey1 = 8;
    public const int ResourceKey2 = 9;
    public const int ResourceCoahuilite = 10;// 石英
    public const int ResourceLegendNextWeaponChip = 1000;
    public const int ResourceLegendPrevWeaponChip = 1001;
    /// <summary>
    /// Raised by ReloadCount() only when a positive Limit cuts the new count down.
    /// </summary>
    public OnCustomAction resourceReachLimitEvent;

    public int Id
    {
        get;
        private set;
    }

    public double Count
    {
        get;
        private set;
    }

    /// <summary>
    /// 配置 
    /// </summary>
    public ResourceConfig Config
    {
        get;
        private set;
    }

    /// <summary>
    /// 原始数值
    /// </summary>
    public double count
    {
        get
        {
            return realCount;
        }
    }

    /// <summary>
    /// 读取的数据
    /// </summary>
    public Dictionary<string, object> Data
    {
        get
        {
            return _data;
        }
    }

    /// <summary>
    /// Reads from Config, so ReloadData() must have set Config before this is used.
    /// </summary>
    public double Limit
    {
        get
        {
            return Config.Limit;
        }
    }

    public double realCount
    {
        get
        {
            return Count;
        }
    }

    public string Url
    {
        get
        {
            return Config.FullUrl;
        }
    }

    public ObjectConfig GetObjectData
    {
        get
        {
            return Config.ObjectConfig;
        }
    }

    public void ReloadData(Dictionary<string, object> data)
    {
        // An empty or null update leaves Id, Count and Config unchanged.
        if (DictionaryConvert.isEmpty(data))
        {
            return;
        }
        // id and count are read back from _data after the copy, not from the incoming dictionary.
        DictionaryConvert.addEntriesFromDictionary(_data, data);
        Id = DictionaryConvert.intValue(_data, "id", 0);
        Count = DictionaryConvert.doubleValue(_data, "count", 0);
        Config = DataHandler<ResourceDataHandler>.Instance.GetCacheConfig(Id);
    }

    public void ReloadCount(double count)
    {
        // With Limit 100, a count of 130 stores 100 and raises the event, while a count of exactly
        // 100 stores 100 without it. With Limit 0, any count is stored unchanged.
        if (Limit > 0)
        {
            if (count > Limit)
            {
                count = Limit;
                resourceReachLimitEvent?.Invoke();
            }
            Count = count;
        }
        else
        {
            Count = count;
        }
        // Keeps Data's "count" entry in line with Count.
        _data["count"] = Count;
    }

    public bool CheckEnough(double cost)
    {
        return GetLackCount(cost) <= 0;
    }

    /// <summary>
    /// A positive result is the shortfall. Cost 50 with Count 30 gives 20, so CheckEnough is false;
    /// cost 30 gives 0, which counts as enough.
    /// </summary>
    public double GetLackCount(double cost)
    {
        return cost - Count;
    }
}
