/*
 * Keeps the player's weapon and equipment state in three linked collections: one unlock record per
 * config id (weaponDatas), owned copies keyed by a rising instance id (instanceDatas), and the
 * equipped copies (selectedWeaponDatas). OnLoadUserData rebuilds all three from the "main",
 * "instance", "maxId" and "selectedIds" entries of _userData, skipping configs marked discard.
 * SaveCacheData writes them back under the same keys before the base save. configRoot must be
 * loaded before user data, because loading walks its configs and resolves each instance through
 * it. unlockWeapon hands out new instance ids from maxId, and removeWeapon locks a config's record
 * again once its last copy is gone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponDataHandler : DataHandler<WeaponDataHandler>
{
    /// <summary>
    /// Maps stage index 0 to 8 to a localized label, built once in the constructor.
    /// </summary>
    Dictionary<int, string> StageNames;

    /// <summary>
    /// Maps equip type to a localized label; keys are 0, 1, 2, 3 and 5, so a lookup for type 4
    /// finds no entry.
    /// </summary>
    Dictionary<int, string> EquipTypeNames;

    public WeaponConfigRoot configRoot
    {
        get;
        private set;
    }

    /// <summary>
    /// Keyed by instance id, so several copies of the same config can be owned at once.
    /// </summary>
    public Dictionary<int, WeaponInstanceData> instanceDatas
    {
        get;
        private set;
    }

    /// <summary>
    /// One record per non-discarded config id, created on load whether or not the player has saved
    /// data for it.
    /// </summary>
    public Dictionary<int, WeaponData> weaponDatas
    {
        get;
        private set;
    }

    /// <summary>
    /// 当前最大的instanceId
    /// </summary>
    public int maxId { get; private set; }

    /// <summary>
    /// Holds the same objects that are in instanceDatas; it is saved as a list of their ids and
    /// resolved back on load.
    /// </summary>
    public List<WeaponInstanceData> selectedWeaponDatas { get; private set; }

    /// <summary>
    /// Labels are localized when the handler is constructed, so they reflect the language active at
    /// that moment.
    /// </summary>
    public WeaponDataHandler()
    {
        StageNames = new Dictionary<int, string> {
            { 0, Common.LocalizedStringForKey("普通", true) },
            { 1, Common.LocalizedStringForKey("精良", true) },
            { 2, Common.LocalizedStringForKey("精良高阶", true) },
            { 3, Common.LocalizedStringForKey("稀有", true) },
            { 4, Common.LocalizedStringForKey("稀有高阶", true) },
            { 5, Common.LocalizedStringForKey("史诗", true) },
            { 6, Common.LocalizedStringForKey("史诗高阶", true) },
            { 7, Common.LocalizedStringForKey("传奇", true) },
            { 8, Common.LocalizedStringForKey("传奇高阶", true) },
        };

        EquipTypeNames = new Dictionary<int, string>()
      {
        {0, Common.LocalizedStringForKey("武器", true) },
        {1, Common.LocalizedStringForKey("头盔", true) },
        {2, Common.LocalizedStringForKey("衣服", true) },
        {3, Common.LocalizedStringForKey("配饰", true) },
        {5, Common.LocalizedStringForKey("宠物", true) }
      };
    }

    /// <summary>
    /// The collections are created once here; later loads reuse them through Clear rather than
    /// replacing them.
    /// </summary>
    protected override void OnInit()
    {
        _configRelativeURL = "weapon.json";
        _tableName = "weapon";
        instanceDatas = new Dictionary<int, WeaponInstanceData>();
        weaponDatas = new Dictionary<int, WeaponData>();
        selectedWeaponDatas = new List<WeaponInstanceData>();
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        configRoot = new WeaponConfigRoot(_config);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        // With no saved value maxId starts at 0, so the first unlocked instance gets id 1.
        maxId = DictionaryConvert.intValue(_userData, "maxId", 0);
        //从主数据读取
        instanceDatas.Clear();
        weaponDatas.Clear();

        // A missing "main" table is created and stored back into _userData so that later saves
        // write into the same object.
        Dictionary<string, object> userDatas = DictionaryConvert.dictionaryValue(_userData, "main", null);
        if (null == userDatas)
        {
            userDatas = new Dictionary<string, object>();
            _userData["main"] = userDatas;
        }

        foreach (KeyValuePair<int, WeaponConfig> config in configRoot.weaponConfigs)
        {
            WeaponConfig value = config.Value;
            if (value.discard)
                continue;

            WeaponData data = new WeaponData();
            weaponDatas[value.id] = data;

            object savedData;
            // Saved records are keyed by the config id as a string; a config with no saved record
            // starts from its config defaults.
            if (userDatas.TryGetValue(config.Key.ToString(), out savedData))
            {
                data.reloadByData(ObjectConvert.toDictionary(savedData, null), value);
            }
            else
            {
                data.reloadByConfig(value);
            }
        }

        Dictionary<string, object> weaponInstanceDatas = DictionaryConvert.dictionaryValue(_userData, "instance", null);
        if (null == weaponInstanceDatas)
        {
            weaponInstanceDatas = new Dictionary<string, object>();
            _userData["instance"] = weaponInstanceDatas;
        }

        // The instance's own id comes from its saved data through reloadByData, not from the
        // dictionary key it was stored under.
        foreach (KeyValuePair<string, object> item in weaponInstanceDatas)
        {
            Dictionary<string, object> dict = ObjectConvert.toDictionary(item.Value, null);
            int configId = DictionaryConvert.intValue(dict, "configId", 0);
            WeaponConfig config = configRoot.getWeaponConfig(configId);
            if (config.discard)
                continue;

            WeaponInstanceData data = new WeaponInstanceData();
            data.reloadByData(dict, config);
            instanceDatas[data.id] = data;
        }

        selectedWeaponDatas.Clear();
        // This runs after instanceDatas is rebuilt because each saved id is resolved against it;
        // ids with no loaded instance, or whose config is now discarded, are dropped.
        List<object> idList = DictionaryConvert.listValue(_userData, "selectedIds", null);
        if (null != idList)
        {
            foreach (object id in idList)
            {
                WeaponInstanceData data = getWeaponInstanceData(ObjectConvert.toInt(id, 0));
                if (null != data && null != data.config && !data.config.discard)
                {
                    selectedWeaponDatas.Add(data);
                }
            }
        }
    }

    public override void SaveCacheData()
    {
        Dictionary<string, object> userDatas = DictionaryConvert.dictionaryValue(_userData, "main", null);
        if (null == userDatas)
        {
            userDatas = new Dictionary<string, object>();
            _userData["main"] = userDatas;
        }
        // Clearing before rewriting means records no longer in weaponDatas also disappear from the
        // saved data.
        userDatas.Clear();

        foreach (KeyValuePair<int, WeaponData> item in weaponDatas)
        {
            userDatas[item.Key.ToString()] = item.Value.toCacheData();
        }

        Dictionary<string, object> weaponInstanceDatas = DictionaryConvert.dictionaryValue(_userData, "instance", null);
        if (null == weaponInstanceDatas)
        {
            weaponInstanceDatas = new Dictionary<string, object>();
            _userData["instance"] = weaponInstanceDatas;
        }
        // Cleared for the same reason, so removed instances are not written back.
        weaponInstanceDatas.Clear();

        foreach (KeyValuePair<int, WeaponInstanceData> item in instanceDatas)
        {
            weaponInstanceDatas[item.Key.ToString()] = item.Value.toCacheData();
        }

        _userData["maxId"] = maxId;

        List<object> idList = DictionaryConvert.listValue(_userData, "selectedIds", null);
        if (null == idList)
        {
            idList = new List<object>();
            _userData["selectedIds"] = idList;
        }
        idList.Clear();

        foreach (WeaponInstanceData data in selectedWeaponDatas)
        {
            idList.Add(data.id);
        }

        // The base save runs last so that it sees every table already rewritten.
        base.SaveCacheData();
    }

    /// <summary>
    /// 选择武器装备
    /// </summary>
    /// <param name="instanceData"></param>
    public void selectWeapon(WeaponInstanceData instanceData)
    {
        // No duplicate or equip-type check is made here; callers unselect the current item of that
        // type first when only one per type is wanted.
        selectedWeaponDatas.Add(instanceData);
    }

    /// <summary>
    /// 取消武器装备
    /// </summary>
    /// <param name="instanceData"></param>
    public void unselectWeapon(WeaponInstanceData instanceData)
    {
        selectedWeaponDatas.Remove(instanceData);
    }

    /// <summary>
    /// 移除武器装备
    /// </summary>
    /// <param name="instanceData"></param>
    public void removeWeapon(WeaponInstanceData instanceData)
    {
        // Only instanceDatas changes here; an equipped copy also stays in selectedWeaponDatas
        // until unselectWeapon is called.
        instanceDatas.Remove(instanceData.id);
        WeaponInstanceData findData = null;
        //检查此装备背包里是否还有重复装备
        foreach (var item in instanceDatas)
        {
            if (item.Value.config.id == instanceData.config.id)
            {
                findData = item.Value;
                break;
            }
        }

        if (null == findData)
        {
            WeaponData data = DictionaryConvert.objectValue(weaponDatas, instanceData.config.id, (WeaponData)null);
            data.lockWeapon();
        }
    }

    /// <summary>
    /// 取得武器配置
    /// </summary>
    /// <param name="weaponId"></param>
    /// <returns></returns>
    public WeaponConfig getWeaponConfig(int weaponId)
    {
        return configRoot.getWeaponConfig(weaponId);
    }
    /// <summary>
    /// 取得武器数据
    /// </summary>
    /// <param name="weaponId"></param>
    /// <returns></returns>
    public WeaponData getWeaponData(int weaponId)
    {
        return DictionaryConvert.objectValue(weaponDatas, weaponId, (WeaponData)null);
    }

    /// <summary>
    /// 通过类型取得已装备物品 每个物品类型同时只能装备一个物品
    /// </summary>
    /// <param name="equipType"></param>
    /// <returns></returns>
    public WeaponInstanceData getWeaponByEquipType(int equipType)
    {
        // Scans the whole list, so if several equipped items share a type the last one wins; null
        // when none match.
        WeaponInstanceData ret = null;
        foreach (var item in selectedWeaponDatas)
        {
            if (item.config.equipType == equipType)
            {
                ret = item;
            }
        }
        return ret;
    }

    /// <summary>
    /// 获取武器装备实例数据
    /// </summary>
    /// <param name="weaponInstanceId"></param>
    public WeaponInstanceData getWeaponInstanceData(int weaponInstanceId)
    {
        return DictionaryConvert.objectValue(instanceDatas, weaponInstanceId, (WeaponInstanceData)null);
    }

    /// <summary>
    /// 解锁武器
    /// </summary>
    /// <returns></returns>
    public WeaponInstanceData unlockWeapon(int weaponId)
    {
        // Marks the config's record unlocked, then creates a new copy: with maxId 5 the copy gets
        // id 6 and maxId becomes 6. Nothing is persisted until SaveCacheData.
        WeaponData data = getWeaponData(weaponId);
        data.unlockWeapon();

        maxId++;
        WeaponInstanceData instanceData = new WeaponInstanceData();
        instanceData.id = maxId;
        instanceData.reloadByConfig(getWeaponConfig(weaponId));
        instanceDatas[instanceData.id] = instanceData;

        return instanceData;
    }

    /// <summary>
    /// 获取1级武器信息
    /// </summary>
    /// <param name="weaponId"></param>
    /// <returns></returns>
    public WeaponInstanceData getLevelOneWeaoponData(int weaponId)
    {
        WeaponData data = getWeaponData(weaponId);
        // The preview copy takes maxId + 1 but is neither stored nor counted, so the next
        // unlockWeapon will hand out this same id.
        int newId = maxId + 1;
        WeaponInstanceData instanceData = new WeaponInstanceData();
        instanceData.id = newId;
        instanceData.reloadByConfig(getWeaponConfig(weaponId));
        return instanceData;
    }

    public List<WeaponData> getWeaponDataList()
    {
        List<WeaponData> ret = DictionaryConvert.getValuesList(weaponDatas);
        // Sort key = (canUnlock ? 0 : 10000000) + type * 1000 + (unlocked ? 10000 : 0), ascending.
        // For example, an unlockable locked type 2 item scores 2000, an unlockable unlocked type 1
        // item scores 11000, and a non-unlockable type 0 item scores 10000000. The result is
        // unlockable before not, then locked before unlocked, then by type. This order holds only
        // while type stays below 10.
        ret.Sort((WeaponData x, WeaponData y) =>
        {
            int xa = x.canUnlock ? 0 : 10000000;
            int ya = y.canUnlock ? 0 : 10000000;

            xa += x.config.type * 1000;
            ya += y.config.type * 1000;

            xa += x.unlocked ? 10000 : 0;
            ya += y.unlocked ? 10000 : 0;

            return xa.CompareTo(ya);
        });
        return ret;
    }

    public void testRemoveSelectWeapon(int weaponId)
    {
        // Matches on instance id, not config id, despite the parameter name.
        selectedWeaponDatas.RemoveAll(x =>
        {
            return x.id == weaponId;
        });
    }

    public void testRemoveAllWeapon()
    {
        // Drops every owned copy and locks every record; selectedWeaponDatas is left as it is.
        instanceDatas.Clear();
        foreach (var item in weaponDatas)
        {
            item.Value.lockWeapon();
        }
    }
}
