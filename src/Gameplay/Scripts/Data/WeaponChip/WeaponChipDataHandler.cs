/*
 * Tracks the player's weapon chips, one record per chip config, loaded from and saved to the
 * "main" table of _userData. Every config in weaponChipConfigs gets a record, taken from saved
 * data when present and otherwise from config defaults. GetLackCount and CheckEnough pass a cost
 * through to the chip's record, which does the arithmetic. configRoot must be loaded before user
 * data because the load walks its configs.
 */
using System.Collections.Generic;
using UnityEngine;



public class WeaponChipDataHandler:DataHandler<WeaponChipDataHandler>
{
    public WeaponChipConfigRoot configRoot { get; private set; }

    /// <summary>
    /// Keyed by chip config id; there is no discard filter, unlike the weapon handler.
    /// </summary>
    public Dictionary<int, WeaponChipData> chipDatas { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "weaponChip.json";
        _tableName = "weaponChip";
        chipDatas = new Dictionary<int, WeaponChipData>();
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        configRoot = new WeaponChipConfigRoot(_config);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        chipDatas.Clear();

        // A missing table is created and stored back so saving writes into the same object.
        Dictionary<string, object> main = DictionaryConvert.dictionaryValue(_userData, "main", null);
        if (main == null)
        {
            main = new Dictionary<string, object>();
            _userData["main"] = main;
        }

        foreach (var info in configRoot.weaponChipConfigs)
        {
            WeaponChipConfig config = info.Value;
            WeaponChipData data = new WeaponChipData();
            chipDatas[config.id] = data;

            object tmp;
            if (main.TryGetValue(info.Key.ToString(),out tmp))
            {
                data.reloadByData(ObjectConvert.toDictionary(tmp, null), config);
            }
            else
            {
                data.reloadByConfig(config);
            }
        }
    }
   
    public override void SaveCacheData()
    {
        Dictionary<string, object> main = DictionaryConvert.dictionaryValue(_userData, "main", null);
        if (main == null)
        {
            main = new Dictionary<string, object>();
            _userData["main"] = main;
        }

        // Entries are overwritten by key without clearing first, so saved keys with no matching
        // chip record stay in the table.
        foreach (var info in chipDatas)
        {
            main[info.Key.ToString()] = info.Value.toCacheData();
        }
        base.SaveCacheData();
    }

    public WeaponChipData getWeaponChipData(int weaponChipId)
    {
        return DictionaryConvert.objectValue(chipDatas, weaponChipId, (WeaponChipData)null);
    }

    public WeaponChipConfig getWeaponChipConfig(int weaponChipId)
    {
        return configRoot.getWeaponChipConfig(weaponChipId);
    }
    
    
    /// <summary>
    /// Expects a loaded chip id, since the record returned by getWeaponChipData is used directly.
    /// </summary>
    public double GetLackCount(int id, double cost)
    {
        return getWeaponChipData(id).GetLackCount(cost);
    }

    /// <summary>
    /// 检查是否足够
    /// </summary>
    /// <param name="id"></param>
    /// <param name="cost"></param>
    /// <returns></returns>
    public bool CheckEnough(int id, double cost)
    {
        // Same precondition as GetLackCount: the id must be a loaded chip id.
        return getWeaponChipData(id).CheckEnough(cost);
    }
}
