/*
 * Holds the protobuf object config from object.bytes, indexes it by key, and checks whether the
 * player owns enough of listed objects. Shortfalls come from ResourceDataHandler for "resource"
 * objects and WeaponChipDataHandler for "weaponChip" objects; every other type reports no
 * shortfall. Cost ids are resolved to object lists through CostDataHandler. It also merges and
 * scales object lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class ObjectDataHandler : ConfigHandler<ObjectDataHandler>
{
    /// <summary>
    /// Compared against ObjectConfig.Type to choose how an object is looked up.
    /// </summary>
    public const string ObjectTypeMoney = "money";
    public const string ObjectTypeResource = "resource";
    public const string ObjectTypeChapter = "chapter";
    public const string ObjectTypeBook = "book";
	public const string ObjectTypeWeapon = "weapon";
	public const string ObjectTypeWeaponChip = "weaponChip";

    public const string ObjectTypeCombo = "combo";

    #region Variables
    public ObjectConfigRoot ConfigRoot { get; private set; }
    /// <summary>
    /// Key-to-config index rebuilt from ConfigRoot on each config load.
    /// </summary>
    Dictionary<string, ObjectConfig> _objectMap;
    #endregion

    #region Life Cycle
    protected override void OnInit()
    {
        isProtobuf = true;
        _configRelativeURL = "object.bytes";
        _objectMap = new Dictionary<string, ObjectConfig>();
    }
    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        ConfigRoot = ObjectConfigRoot.Parser.ParseFrom(textAsset.bytes);

        // Cleared before refilling; Dictionary.Add throws on a repeated key, so config keys must
        // be unique.
        _objectMap.Clear();
        foreach (var c in ConfigRoot.Config) {
            _objectMap.Add(c.Key, c);
        }
    }
    #endregion

    #region Data Clean
    public void CleanCacheData()
    {
        foreach (var c in ConfigRoot.Config) {
            c.CleanCache();
        }
    }
    #endregion

    public Google.Protobuf.Collections.RepeatedField<ObjectConfig> GetObjectConfigs() {
        return ConfigRoot.Config;
    }

    public void CleanDataByKey(string key)
    {
        GetObjectConfig(key).CleanCache();
    }

    public void CleanDataByType(string type) {
        foreach (var item in ConfigRoot.Config) {
            if (item.Type == type)
                item.CleanCache();
        }
    }

    public string GetObjectKey(string type, int fid) {
        return GetObjectConfig(type, fid).Key;
    }

    public ObjectConfig GetObjectConfig(string key) {

        if (string.IsNullOrEmpty(key))
        {
            Debug.LogError("GetObjectConfig is null ");
        }
        ObjectConfig config;
        // A missing key logs an error and yields null.
        if (_objectMap.TryGetValue(key, out config)) {
            return config;
        } else {
            Debug.LogError("Can't GetObjectConfig key " + key);
        }
        return null;
    }

    public ObjectConfig GetObjectConfig(string type, int fid) {
        // Linear scan that returns the first match on both type and fid, or null.
        foreach (ObjectConfig c in ConfigRoot.Config) {
            if (c.Type == type && c.Fid == fid) {
                return c;
            }
        }
        return null;
    }

    public ServerErrorCode CheckEnough(ObjectKeyCount item)
    {
        if (ObjectConvert.isNull(item))
            return ServerErrorCode.NO_ERROR;

        ServerErrorCode result = ServerErrorCode.NO_ERROR;

        var config = GetObjectConfig(item.Key);

        // Resource fid 1 maps to GOLD_NOT_ENOUGH and fid 2 to GEM_NOT_ENOUGH; any other shortfall
        // becomes OBJECT_NOT_ENOUGH.
        if (GetLackCount(item) > 0)
        {
            if (config.Type == ObjectTypeResource) {
                if (config.Fid == 1) {
                    result = ServerErrorCode.GOLD_NOT_ENOUGH;
                } else if (config.Fid == 2) {
                    result = ServerErrorCode.GEM_NOT_ENOUGH;
                }
            }
            if (result == ServerErrorCode.NO_ERROR) {
                result = ServerErrorCode.OBJECT_NOT_ENOUGH;
            }
        }

        return result;
    }

    public double GetLackCount(ObjectKeyCount item, float rate = 1.0f)
    {
        var config = GetObjectConfig(item.Key);

        var type = config.Type;
        var fixedId = config.Fid;

        double lackCount = 0.0;
        if (type == ObjectDataHandler.ObjectTypeResource) {
            // rate scales the required amount; Count 100 with rate 0.5 asks whether 50 are
            // lacking.
            lackCount = DataHandler<ResourceDataHandler>.Instance.GetLackCount((int)fixedId, (double)(item.Count * rate));
        } else if (type == ObjectDataHandler.ObjectTypeWeaponChip) {
			lackCount = DataHandler<WeaponChipDataHandler>.Instance.GetLackCount((int)fixedId, (double)(item.Count * rate));
        } 
        return lackCount;
    }

    public ServerErrorCode CheckEnough(int costId)
    {
        var cost = ConfigHandler<CostDataHandler>.Instance.GetCostList(costId);
        return CheckEnough(cost);
    }

    public ServerErrorCode CheckEnough(List<ObjectKeyCount> objects, float rate = 1.0f)
    {
        if (ObjectConvert.isNull(objects))
            return ServerErrorCode.NO_ERROR;

        bool isEnought = true;
        ServerErrorCode result = ServerErrorCode.NO_ERROR;

        // Entries with a null Key are skipped. The loop stops at the first lacking entry, so only
        // that entry picks the error: [gold enough, gem lacking, chip lacking] gives
        // GEM_NOT_ENOUGH.
        foreach (var obj in objects)
        {
            if (obj.Key != null) {
                if (GetLackCount(obj, rate) > 0) {
                    isEnought = false;

                    var config = GetObjectConfig(obj.Key);
                    if (config.Type == ObjectTypeResource)
                    {
                        if (config.Fid == 1)
                        {
                            result = ServerErrorCode.GOLD_NOT_ENOUGH;
                        }
                        else if (config.Fid == 2)
                        {
                            result = ServerErrorCode.GEM_NOT_ENOUGH;
                        }
                    }
                    break;
                }
            }
        }

        if (!isEnought && result == ServerErrorCode.NO_ERROR)
        {
            result = ServerErrorCode.OBJECT_NOT_ENOUGH;
        }

        return result;
    }

    public double GetFirstLackCount(int costId)
    {
        // Only the first entry of the cost is checked.
        var cost = ConfigHandler<CostDataHandler>.Instance.GetFirstCost(costId);
        return GetLackCount(cost);
    }

    public List<ObjectKeyCount> GetLackCountList(int costId, bool ignoreZeroCount = false)
    {
        var list = GetLackCountList(ConfigHandler<CostDataHandler>.Instance.GetCostList(costId), ignoreZeroCount);
        if (ObjectConvert.isNull(list)) {
            Debug.LogError("Cannot find lack count from this cost ID : " + costId);
        }
        return list;
    }

    public List<ObjectKeyCount> GetLackCountList(List<ObjectKeyCount> objects, bool ignoreZeroCount = false)
    {
        var list = new List<ObjectKeyCount>();
        foreach (var obj in objects)
        {
            if (obj.Key != null) {
                var lackCount = GetLackCount(obj);
                // Entries hold lack amounts, not cost amounts. With ignoreZeroCount set, entries
                // with nothing lacking are dropped.
                if (!ignoreZeroCount || lackCount != 0) {
                    list.Add(new ObjectKeyCount(obj.Key, lackCount));
                }
            }
        }
        return list;
    }

    public List<ObjectKeyCount> MergeObjectList(List<ObjectKeyCount> objects1, List<ObjectKeyCount> objects2)
    {
        // If either list is null, the other list instance itself is returned rather than a copy.
        if(objects1 == null)
        {
            return objects2;
        }

        if (objects2 == null)
        {
            return objects1;
        }
        List<ObjectKeyCount> list = new List<ObjectKeyCount>();

        // Each objects2 entry, in order, is summed with every objects1 entry of the same key.
        // Duplicate keys inside objects2 stay separate entries.
        foreach (var key2 in objects2)
        {
            string key = key2.Key;
            double count = key2.Count;
            ObjectKeyCount ObjectKeyCount;
            foreach (var ident in objects1)
            {
                if (key.Equals(ident.Key))
                    count += ident.Count;
            }
            ObjectKeyCount = new ObjectKeyCount(key, count);
            list.Add(ObjectKeyCount);
        }

        // Then objects1 entries whose key is absent from objects2 are appended. For example, [A:2,
        // B:3] merged with [A:5] gives [A:7, B:3].
        foreach (var ident1 in objects1)
        {
            string objectKey = ident1.Key;
            double count = ident1.Count;

            bool found = false;
            foreach (var key2 in objects2)
            {
                if (objectKey.Equals(key2.Key))
                {
                    found = true; break;
                }
            }
            if (!found)
            {
                ObjectKeyCount ObjectKeyCount = new ObjectKeyCount(objectKey, count);
                list.Add(ObjectKeyCount);
            }
        }
        return list;
    }

    public ObjectKeyCount MultiplyObjectConfig(ObjectKeyCount objectKeyCount, long multiply)
    {
        // Returns a new ObjectKeyCount, leaving the input untouched.
        return new ObjectKeyCount(objectKeyCount.Key, objectKeyCount.Count * multiply);

    }
}
