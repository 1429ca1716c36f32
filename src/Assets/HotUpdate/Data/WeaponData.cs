/*
 * Holds the unlock state of one weapon type built on a WeaponConfig: its id, whether it is
 * unlocked and whether it still counts as new. The stat range getters read the upgrade entry
 * stored under "effect" and evaluate each stat's min and max at level 1. The two text builders
 * turn those ranges into localized lines. Unlock checks compare the player's weapon chip count
 * with the configured unlock cost. State round-trips through toCacheData and reloadDataByData,
 * while reloadDataByConfig gives a fresh record that is locked and new.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponData : UnitSimpleData<WeaponConfig>  {

    /** 武器Id */
    public int id { get; private set; }

    /** 是否已解锁 */
    public bool unlocked { get; private set; }

    /** 是否为新 */
    public bool isNew { get; private set; }
    
    #region Get;

    /** 最大等级 */
    public int maxLevel { get { return upgradeValueConfig.maxLevel; } }

    /** 解锁消耗 */
    public double unlockChipCost { get { return config.upgrade.unlockChip; } }

    /** 显示范围描述文本 */
    public string showRangeRateText { get { return getShowRangeRateText(); } }

    /** 显示范围解锁文本 */
    public string showUnlockRateText { get { return getShowUnlockRateText(); } }

    /** 是否可解锁 */
    public bool canUnlock { get { return DataHandler<WeaponChipDataHandler>.Instance.getWeaponChipData(id).CheckEnough(unlockChipCost); } }

    /** 是否显示为NEW */
    public bool showIsNew { get { return (isNew && canUnlock); } }

    /** 升级值配置 */
    public WeaponUpgradeValueConfig upgradeValueConfig { get { return (WeaponUpgradeValueConfig)config.upgrade.values["effect"]; } }

    /** 最大攻击 */
    public float maxAttack { get { WeaponUpgradeValueConfig v = upgradeValueConfig; return (float)v.getMaxEffect(1, v.effects["attack"]); } }
    /** 最小攻击 */
    public float minAttack { get { WeaponUpgradeValueConfig v = upgradeValueConfig; return (float)v.getMinEffect(1, v.effects["attack"]); } }

    /** 最大血量 */
    public float maxHealth { get { WeaponUpgradeValueConfig v = upgradeValueConfig; return (float)v.getMaxEffect(1, v.effects["health"]); } }
    /** 最小血量 */
    public float minHealth { get { WeaponUpgradeValueConfig v = upgradeValueConfig; return (float)v.getMinEffect(1, v.effects["health"]); } }

    /** 最大防御 */
    public float maxDefense { get { WeaponUpgradeValueConfig v = upgradeValueConfig; return (float)v.getMaxEffect(1, v.effects["defense"]); } }
    /** 最小防御 */
    public float minDefense { get { WeaponUpgradeValueConfig v = upgradeValueConfig; return (float)v.getMinEffect(1, v.effects["defense"]); } }

    #endregion;

    #region Function;

    /// <summary>
    /// 获取显示范围描述文本
    /// </summary>
    public string getShowRangeRateText() {
        // Builds one line per stat the upgrade config lists, in the dictionary's enumeration
        // order; keys other than attack, health and defense are skipped and add no line.
        string rateText = string.Empty;
        int index = 0;
        foreach(var one in upgradeValueConfig.effects) {
            float min = 0;
            float max = 0;
            string formatText = string.Empty;
            // Each recognized key takes its stat's min and max getters; all three stats share the
            // same range format.
            if(one.Key == "attack") {
                min = minAttack;
                max = maxAttack;
                // In percent mode the format puts a % after each number, and the values are later
                // scaled by 100 to match.
                if(config.countByPercent) {
                    formatText = Common.LocalizedStringForKey("(范围: [color=#FE7B00]+{0}%~{1}%[/color])", true);
                } else {
                    formatText = Common.LocalizedStringForKey("(范围: [color=#FE7B00]+{0}~{1}[/color])", true);
                }
            } else if(one.Key == "health") {
                min = minHealth;
                max = maxHealth;
                if(config.countByPercent) {
                    formatText = Common.LocalizedStringForKey("(范围: [color=#FE7B00]+{0}%~{1}%[/color])", true);
                } else {
                    formatText = Common.LocalizedStringForKey("(范围: [color=#FE7B00]+{0}~{1}[/color])", true);
                }
            } else if(one.Key == "defense") {
                min = minDefense;
                max = maxDefense;
                if(config.countByPercent) {
                    formatText = Common.LocalizedStringForKey("(范围: [color=#FE7B00]+{0}%~{1}%[/color])", true);
                } else {
                    formatText = Common.LocalizedStringForKey("(范围: [color=#FE7B00]+{0}~{1}[/color])", true);
                }
            } else {
                continue;
            }
            // index counts only emitted lines, so newlines go between lines and a skipped key
            // leaves no blank line.
            if(index > 0) rateText += "\n";
            // Percent values are scaled and rounded, so min 0.237 shows as 24; flat values are
            // rounded up, so 12.1 shows as 13.
            rateText += string.Format(formatText, config.countByPercent ? Mathf.RoundToInt(min * 100) : Mathf.CeilToInt(min), config.countByPercent ? Mathf.RoundToInt(max * 100) : Mathf.CeilToInt(max));
            index++;
        }
        return rateText;
    }

    /// <summary>
    /// 获取显示解锁文本
    /// </summary>
    public string getShowUnlockRateText() {
        // Same walk and number formatting as getShowRangeRateText, but each line is labeled with
        // its stat name instead of the bracketed range wrapper.
        string rateText = string.Empty;
        int index = 0;
        foreach(var one in upgradeValueConfig.effects) {
            float min = 0;
            float max = 0;
            string formatText = string.Empty;
            if(one.Key == "attack") {
                min = minAttack;
                max = maxAttack;
                if(config.countByPercent) {
                    formatText = Common.LocalizedStringForKey("攻击力: +{0}%~{1}%", true);
                } else {
                    formatText = Common.LocalizedStringForKey("攻击力: +{0}~{1}", true);
                }
            } else if(one.Key == "health") {
                min = minHealth;
                max = maxHealth;
                if(config.countByPercent) {
                    formatText = Common.LocalizedStringForKey("血量: +{0}%~{1}%", true);
                } else {
                    formatText = Common.LocalizedStringForKey("血量: +{0}~{1}", true);
                }
            } else if(one.Key == "defense") {
                min = minDefense;
                max = maxDefense;
                if(config.countByPercent) {
                    formatText = Common.LocalizedStringForKey("减伤: +{0}%~{1}%", true);
                } else {
                    formatText = Common.LocalizedStringForKey("减伤: +{0}~{1}", true);
                }
            } else {
                continue;
            }
            if(index > 0) rateText += "\n";
            rateText += string.Format(formatText, config.countByPercent ? Mathf.RoundToInt(min * 100) : Mathf.CeilToInt(min), config.countByPercent ? Mathf.RoundToInt(max * 100) : Mathf.CeilToInt(max));
            index++;
        }
        return rateText;
    }
    #endregion;

    #region Override;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void initialize() {
        base.initialize();
    }

    /// <summary>
    /// 重载根据配置
    /// </summary>
    protected override void reloadDataByConfig() {
        base.reloadDataByConfig();
        // A record built only from config starts locked and marked new until saved data says
        // otherwise.
        id = config.id;
        unlocked = false;
        isNew = true;
    }

    /// <summary>
    /// 重载数据
    /// </summary>
    protected override void reloadDataByData(Dictionary<string, object> parameters) {
        base.reloadDataByData(parameters);
        id = DictionaryConvert.intValue(parameters, "id");
        unlocked = DictionaryConvert.boolValue(parameters, "unlocked");
        // When saved data lacks isNew it defaults to the opposite of unlocked, so an unlocked
        // weapon loads as not new.
        isNew = DictionaryConvert.boolValue(parameters, "isNew", !unlocked);
    }

    /// <summary>
    /// 更新缓存信息
    /// </summary>
    protected override void updateValue() {
        base.updateValue();
    }
    #endregion;

    /// <summary>
    /// 解锁武器
    /// </summary>
    public void unlockWeapon() {
        // Unlocking also clears the new flag, which turns showIsNew false.
        unlocked = true;
        isNew = false;
    }

    /// <summary>
    /// 锁定武器
    /// </summary>
    public void lockWeapon() {
        // Only the unlock flag is cleared; isNew keeps whatever value it had.
        unlocked = false;
    }

    /// <summary>
    /// 是否足够数量
    /// </summary>
    public bool isEnoughCount() {
        // Unlike canUnlock, which looks up chips by the weapon id, this resolves the chip item
        // through the "weaponChip" object config and uses its Fid.
        double cost = unlockChipCost;
        ObjectConfig objConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("weaponChip", id);
        WeaponChipData WeaponChipData = DataHandler<WeaponChipDataHandler>.Instance.getWeaponChipData(objConfig.Fid);
        double num = WeaponChipData.count;
        // Holding exactly the cost counts as enough.
        return num >= cost;
    }

    //**** 缓存数据 ****;
    public override Dictionary<string, object> toCacheData() {
        // Fields are written into cacheData before the base call, whose result is returned; these
        // keys are the ones reloadDataByData reads back.
        cacheData["id"] = id;
        cacheData["unlocked"] = unlocked;
        cacheData["isNew"] = isNew;
        return base.toCacheData();
    }
}
