/*
 * Tracks which game systems the player has unlocked. Per-system conditions come from
 * unlockSystem.json and per-player records are stored in the unlockSystem table. OnLoadConfig
 * builds two lookups: condition configs by numeric id, and system configs by key. OnLoadUserData
 * rebuilds the player's records from stored values that are either a bool or a map of child
 * systems. Level and chapter progress enter through checkUnlockSystemByLevel and
 * checkUnlockSystemByChapterId; these test the Normal and Parent configs, create records for newly
 * met conditions, post an UnlockSystem notification for each and save once if anything changed.
 */
using System;
using System.Collections.Generic;
using FairyGUI.Utils;
using GameLib.NotificationCenter;
using UnityEngine;

public class UnlockSystemDataHandler : DataHandler<UnlockSystemDataHandler>
{
    public const string TableName = "unlockSystem";

    public const string TravelSystem = "travel";
    public const string TalentSystem = "talent";
    public const string ChapterSystem = "chapter";
    public const string WeaponSystem = "weapon";
    public const string OrderSystem = "order";
    public const string RankSystem = "rank";
    public const string ShopSystem = "shop";
    public const string ComboBookSystem = "comboBook";
    public const string TaskSystem = "task";

    /// <summary>
    /// Condition configs keyed by the int form of the keys in the config's "unlock" section; system
    /// configs point into this map through UnlockId.
    /// </summary>
    public Dictionary<int, UnlockConditionConfig> _unlockConditionConfigs;
    //option config -> 界面开启的条件
    public Dictionary<string, UnlockSystemConfig> _unlockSystemConfigs;

    //用户解锁数据
    //unlockSystem: { travel: true, order: true, rank: true}
    public Dictionary<string, UnlockSystemData> _unlockSystemDatas;

    /// <summary>
    /// Read by WillTriggerGuide to ask whether any listed system has TriggerGuide set; emptied by
    /// ClearNewUnlockSystems, which CleanCacheData also calls.
    /// </summary>
    public List<string> _newUnlockSystems;

    /// <summary>
    /// Gate for checkUnlockSystem: while false, level and chapter checks return at once, so nothing
    /// is unlocked, posted or saved. OnInit sets it to true.
    /// </summary>
    public bool updateUnlockSystem;

    protected override void OnInit()
    {
        _configRelativeURL = "unlockSystem.json";
        _tableName = TableName;
        _unlockConditionConfigs = new Dictionary<int, UnlockConditionConfig>();
        _unlockSystemConfigs = new Dictionary<string, UnlockSystemConfig>();
        _unlockSystemDatas = new Dictionary<string, UnlockSystemData>();
        _newUnlockSystems = new List<string>();

        updateUnlockSystem = true;
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        // Cleared before refilling so that a reload replaces the lookup instead of adding to it;
        // Dictionary.Add throws if two keys convert to the same int.
        _unlockConditionConfigs.Clear();
        var unlock = DictionaryConvert.dictionaryValue<string, object>(_config, "unlock", null);
        foreach (var kv in unlock)
        {
            var unlockConditionConfig = new UnlockConditionConfig();
            unlockConditionConfig.ReloadConfig(kv.Value.toDictionary());
            _unlockConditionConfigs.Add(kv.Key.toInt(), unlockConditionConfig);
        }

        _unlockSystemConfigs.Clear();

        var cfg = DictionaryConvert.dictionaryValue<string, object>(_config, "config", null);
        foreach (var kv in cfg)
        {
            var unlockSystemConfig = new UnlockSystemConfig();
            // The key is copied onto the config because GetUnlockSystem reports each system by its
            // Key property, not by the dictionary key.
            unlockSystemConfig.Key = kv.Key;
            unlockSystemConfig.ReloadConfig(kv.Value.toDictionary());
            _unlockSystemConfigs.Add(kv.Key, unlockSystemConfig);
        }
    }

    public override void CleanCacheData()
    {
        base.CleanCacheData();

        ClearNewUnlockSystems();
        _unlockSystemDatas.Clear();
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        
        // Records are filled with Add, which throws on a key already present, so the records must
        // be empty before this runs; CleanCacheData empties them.
        foreach (var kv in _userData)
        {
            // A stored value that is not a map, such as travel: true, is read as a plain unlocked
            // flag that defaults to false. A map is read as a parent system with child entries.
            var childUserMap = kv.Value as Dictionary<string, object>;
            var unlockSystemData = new UnlockSystemData();
            unlockSystemData.System = kv.Key;
            if (childUserMap == null)
                unlockSystemData.ReloadUnlocked(kv.Value.toBool(false));
            else
                unlockSystemData.ReloadData(kv.Value.toDictionary());
            
            _unlockSystemDatas.Add(kv.Key, unlockSystemData);
        }
    }

    public UnlockConditionConfig GetUnlockConditionConfig(int unlockId)
    {
        // Returns null when no condition config has this id.
        return _unlockConditionConfigs.objectValue(unlockId, null);
    }

    public UnlockSystemData GetCacheData(string key)
    {
        return _unlockSystemDatas.objectValue(key);
    }

    public void ClearNewUnlockSystems()
    {
        _newUnlockSystems.Clear();
    }

    public bool WillTriggerGuide()
    {
        foreach (var newUnlockSystemKey in _newUnlockSystems)
        {
            var newUnlockSystemConfig = GetUnlockSystemConfig(newUnlockSystemKey);
            if (newUnlockSystemConfig.TriggerGuide)
            {
                return true;
            }
        }

        return false;
    }

    public UnlockSystemConfig GetUnlockSystemConfig(string system)
    {
        return _unlockSystemConfigs.objectValue(system);
    }

    public UnlockConditionConfig GetUnlockConditionConfig(string type, int id)
    {
        // The id is turned into a string because child system configs are keyed by string; for
        // example, weapon id 3 looks up child "3".
        var unlockSystemConfig = GetUnlockSystemConfig(type).GetChildSystemConfig(id.toString());
        return GetUnlockConditionConfig(unlockSystemConfig.UnlockId);
    }

    public UnlockConditionConfig GetUnlockConditionConfig(string type)
    {
        var unlockSystemConfig = GetUnlockSystemConfig(type);
        return GetUnlockConditionConfig(unlockSystemConfig.UnlockId);
    }

    public int GetUnlockLevel(string type, int id)
    {
        var unlockSystemConfig = GetUnlockSystemConfig(type).GetChildSystemConfig(id.toString());
        return unlockSystemConfig.UnlockConditionConfig.Level;
    }

    public int GetUnlockLevel(string type)
    {
        var unlockSystemConfig = GetUnlockSystemConfig(type);
        return unlockSystemConfig.UnlockConditionConfig.Level;
    }

    public int GetUnlockExp(string type, int id)
    {
        var unlockSystemConfig = GetUnlockSystemConfig(type).GetChildSystemConfig(id.toString());
        return unlockSystemConfig.UnlockConditionConfig.Exp;
    }

    public int GetUnlockExp(string type)
    {
        var unlockSystemConfig = GetUnlockSystemConfig(type);
        return unlockSystemConfig.UnlockConditionConfig.Exp;
    }

    public string GetUnlockLevelStr(string type)
    {
        var level = GetUnlockLevel(type);
        // The localized format receives the level number; for example, level 5 fills "{0}" with 5.
        return string.Format(Common.LocalizedStringForKey("Level {0}"), level);
    }

    public bool isSystemUnlocked(string system, string childSystem = null, bool defaultValue = false)
    {
        // A null system means there is no gate, so it counts as unlocked.
        if (system == null)
        {
            return true;
        }
        
        var unlockSystemData = _unlockSystemDatas.objectValue(system);
        // When a child is named, the answer comes from the child's record. A missing parent or
        // child record falls through to defaultValue; for example, isSystemUnlocked("weapon", "3")
        // with no weapon record returns false unless another default is passed.
        if (unlockSystemData != null && childSystem != null)
        {
            unlockSystemData = unlockSystemData.GetChildSystem(childSystem);
        }
        if (unlockSystemData != null)
        {
            return unlockSystemData.IsUnlocked;
        }
        return defaultValue;
    }

    public List<string> GetUnlockSystem(int userLevel)
    {
        var unlockSystems = new List<string>();

        foreach (var kv in _unlockSystemConfigs)
        {
            var systemConfig = kv.Value;
            var system = systemConfig.Key;
            // Lists only leaf systems whose unlock UI is not hidden and whose Level condition
            // equals the given level exactly. With userLevel 5, a system opening at 5 is listed
            // but one opening at 3 is not.
            if (systemConfig.Type != UnlockSystemType.Parent &&
                !systemConfig.HideUnlockUI &&
                systemConfig.UnlockConditionConfig.hasType(UnlockConditionType.Level) &&
                systemConfig.UnlockConditionConfig.Level == userLevel)
            {
                unlockSystems.Add(system);
            }
        }

        return unlockSystems;
    }

    void checkUnlockSystem(UnlockConditionType type, int optionId)
    {
        // Runs every Normal and Parent system config against one kind of progress; configs of any
        // other type are skipped.
        if (!updateUnlockSystem)
        {
            return;
        }
        
        // Set when at least one system or child was newly unlocked, so the table is saved once per
        // call rather than once per unlock.
        var emitUpdateEvent = false;
        foreach (var kv in _unlockSystemConfigs)
        {
            var system = kv.Key;
            var unlockSystemConfig = kv.Value;

            if (unlockSystemConfig.Type == UnlockSystemType.Normal)
            {
                if (checkTypeSystem(system, unlockSystemConfig, type, optionId))
                {
                    emitUpdateEvent = true;
                }
            }
            else if (unlockSystemConfig.Type == UnlockSystemType.Parent)
            {
                if (checkTypeParent(system, unlockSystemConfig, type, optionId))
                {
                    emitUpdateEvent = true;
                }
            }
        }

        if (emitUpdateEvent)
        {
            SaveCacheData();
        }
    }

    /// <summary>
    /// Decides whether a Normal system unlocks now; returns true only when it creates a new record.
    /// </summary>
    bool checkTypeSystem(string k, UnlockSystemConfig v, UnlockConditionType type, int optionId)
    {
        UnlockSystemData unlockSystemData = null;
        // Any existing record ends the check, so each system is created and announced at most
        // once.
        if (_unlockSystemDatas.TryGetValue(k, out unlockSystemData))
        {
            return false;
        }

        var unlockConditionConfig = v.UnlockConditionConfig;
        var isUnlocked = false;

        // The condition must list the checked type, and its threshold must be at or below the
        // reached value. With Level 5 configured, checkUnlockSystemByLevel(7) unlocks the system,
        // while checkUnlockSystemByChapterId(7) does not because the condition lacks the ChapterId
        // type.
        if (unlockConditionConfig.hasType(type) &&
            type == UnlockConditionType.ChapterId &&
            unlockConditionConfig.ChapterId <= optionId)
        {
            isUnlocked = true;
        }

        if (unlockConditionConfig.hasType(type) &&
            type == UnlockConditionType.Level &&
            unlockConditionConfig.Level <= optionId)
        {
            isUnlocked = true;
        }

        if (!isUnlocked)
        {
            return false;
        }

        unlockSystemData = new UnlockSystemData();
        unlockSystemData.System = k;
        unlockSystemData.ReloadUnlocked(true);
        _unlockSystemDatas[k] = unlockSystemData;

        // Listeners receive the system key and the new record.
        NotificationCenter.Default.Post("UnlockSystem", k, unlockSystemData);

        return true;
    }

    /// <summary>
    /// Handles a system with children: each child without a record is tested the same way as a
    /// Normal system, and all children that pass are applied in one ReloadData call.
    /// </summary>
    bool checkTypeParent(string k, UnlockSystemConfig v, UnlockConditionType type, int optionId)
    {
        // A parent with no record gets a fresh one, which is stored only if some child unlocks.
        if (!_unlockSystemDatas.TryGetValue(k, out var unlockSystemData))
        {
            unlockSystemData = new UnlockSystemData();
            unlockSystemData.System = k;
        }

        var childUserDataMap = new Dictionary<string, object>();

        foreach (var kv in v.Configs)
        {
            var key = kv.Key;
            UnlockSystemConfig childConfig = kv.Value;
            var childSystemData = unlockSystemData.GetChildSystem(key);
            if (childSystemData != null)
            {
                continue;
            }

            UnlockConditionConfig unlockConditionConfig = childConfig.UnlockConditionConfig;
            var isUnlocked = false;

            if (unlockConditionConfig.hasType(type) && type == UnlockConditionType.ChapterId &&
                unlockConditionConfig.ChapterId <= optionId)
            {
                isUnlocked = true;
            }

            if (unlockConditionConfig.hasType(type) && type == UnlockConditionType.Level &&
                unlockConditionConfig.Level <= optionId)
            {
                isUnlocked = true;
            }

            if (isUnlocked)
            {
                // Passing children are collected as key to true and applied to the record together
                // after the loop.
                childUserDataMap[key] = true;
            }
        }

        // When no child newly unlocked, nothing is stored or posted, so a parent record created
        // above is dropped.
        if (childUserDataMap.Count > 0)
        {
            unlockSystemData.ReloadData(childUserDataMap);
            _unlockSystemDatas[k] = unlockSystemData;
            NotificationCenter.Default.Post("UnlockSystem", k, unlockSystemData);

            return true;
        }

        return false;
    }

    //通过章节Id检查解锁系统
    public void checkUnlockSystemByChapterId(int chapterId)
    {
        checkUnlockSystem(UnlockConditionType.ChapterId, chapterId);
    }

    //检查解锁系统
    public void checkUnlockSystemByLevel(int level)
    {
        checkUnlockSystem(UnlockConditionType.Level, level);
    }

    public override void SaveCacheData()
    {
        // Each record is serialized with its config's Type into _userData. Records whose key has
        // no system config are only logged and are not written.
        foreach (var kv in _unlockSystemDatas)
        {
            var systemKey = kv.Key;
            var systemData = kv.Value;

            UnlockSystemConfig systemConfig = null;
            if (_unlockSystemConfigs.TryGetValue(systemKey, out systemConfig))
            {
                _userData[systemKey] = systemData.toObject(systemConfig.Type);
            }
            else
            {
                Debug.Log("unlockSystemConfig: " + systemKey + " not found");
            }
        }

        // The base save runs after _userData has been refreshed from the records.
        base.SaveCacheData();
    }

    public void SaveUnlockSystemByStatistics(string name, int index)
    {
        // Uses one user-defaults flag per index; for example, index 2 uses
        // "SaveUnlockSystemByStatistics_2". gt_unlock_system is therefore sent at most once per
        // index, whatever name is passed.
        var key = $"SaveUnlockSystemByStatistics_{index}";
        var bo = Common.BoolFromUserDefaults(key);
        if (!bo)
        {
            Common.SetBoolToUserDefaults(true, key);
            TransferManager.gt_unlock_system(name);
        }
    }
}
