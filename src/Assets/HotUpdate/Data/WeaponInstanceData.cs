/*
 * Models one owned weapon: its config, its upgrade state held in a WeaponUpgradeData, and a set of
 * rolled skills keyed by skill id, each with its own value rate. initialize creates the
 * containers, then reloadDataByConfig rolls a fresh weapon or reloadDataByData restores a saved
 * one and tops up missing skills at random; updateValue and toCacheData write the state back.
 * Recasting runs in steps: getRecastBaseObject and getRecastSkillObject roll candidate results
 * without touching the weapon, successRecastBase and successRecastSkill tell whether no value got
 * worse, and setRecastBaseObject and setRecastSkillObject apply a result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Captures the weapon's current recastable values in the same result types recasting uses: each
/// effect's base slot index and rate, and the rate and computed effect of every skill flagged
/// recast. Base entries leave effect and nextEffect at their defaults.
/// </summary>
public class WeaponRecastData {
    public Dictionary<string, WeaponRecastBaseResultObject> baseValues { get; private set; }
    public Dictionary<int, WeaponRecastSkillResultObject> skillValues { get; private set; }

    public WeaponRecastData(WeaponInstanceData instanceData) {
        baseValues = new Dictionary<string, WeaponRecastBaseResultObject>();
        skillValues = new Dictionary<int, WeaponRecastSkillResultObject>();
        foreach (var pair in instanceData.upgradeData.effectData.config.effects) {
            // Effects without range data get no entry, so baseValues may hold fewer keys than the
            // config lists.
            UnitBaseRangeData dataRange = DictionaryConvert.objectValue(instanceData.upgradeData.effectData.effectRangeDatas, pair.Key, (UnitBaseRangeData)null);
            if (dataRange != null) {
                WeaponRecastBaseResultObject r = new WeaponRecastBaseResultObject();
                r.index = dataRange.baseIndex;
                r.value = dataRange.baseRate;
                baseValues[pair.Key] = r;
            }
        }
        foreach (var pair in instanceData.skillDatas) {
            // Only skills flagged recast are captured, keyed by skill id as in skillDatas.
            if (pair.Value.skill.recast) {
                WeaponRecastSkillResultObject r = new WeaponRecastSkillResultObject();
                r.value = pair.Value.skillValueRate;
                r.effect = pair.Value.skill.value.value(r.value);
                skillValues[pair.Key] = r;
            }
        }
    }
}

/** 武器实例技能 */
public class WeaponInstanceSkillData {
    /** 技能Id */
    public int skillId { get; private set; }
    /** 技能值比例 */
    public float skillValueRate { get; private set; }

    /** 技能 */
    public WeaponSkillConfig skill { get; private set; }

    /// <summary>
    /// Computed from the skill config at this instance's rate, so two copies of one skill differ
    /// only by rate.
    /// </summary>
    public float skillValue { get { return (float)skill.value.value(skillValueRate); } }
    /** 解锁技能描述 */
    public string unlockSkillDesc { get { return skill.unlockSkillDesc; } }
    /** 技能描述 */
    public string skillDesc { get { return skill.getDescStringByRate(skillValueRate); } }
    /** 显示在技能展示槽的技能描述 */
    public string shortSkillDesc { get { return skill.getShortDescString(skillValueRate); } }
    /** 技能范围描述 */
    public string rangeSkillDesc { get { return skill.getRangeDescString(); } }

    /** 技能类型 */
    public int skillType { get { return skill.type; } }
    /** 缓存数据 */
    public Dictionary<string, object> cacheData { get; private set; }

    /// <summary>
    /// The rate is stored as given; no range is enforced here.
    /// </summary>
    public WeaponInstanceSkillData(int skillId, float skillValueRate, WeaponSkillConfig skill) {
        this.skillId = skillId;
        this.skillValueRate = skillValueRate;

        this.skill = skill;
        cacheData = new Dictionary<string, object>();
    }
    
    /// <summary>
    /// 重铸技能值
    /// </summary>
    public void setSkillValueRate(float rate) {
        // Recasting uses this to replace the rolled rate; the skill id and config stay the same.
        skillValueRate = rate;
    }

    /// <summary>
    /// Refills and returns the same dictionary on every call, so a holder of an earlier result sees
    /// the new values.
    /// </summary>
    public Dictionary<string, object> toCacheData() {
        cacheData["id"] = skillId;
        cacheData["rate"] = skillValueRate;
        return cacheData;
    }
}

/** 武器数据 */
public class WeaponInstanceData : UnitSimpleData<WeaponConfig>, IEquipment {
    #region 属性;
    /// <summary>
    /// 武器 数据id
    /// </summary>
    public int id;
    public int type { get { return config.type; } }
    public int equipType { get { return config.equipType; } }

    /** 配置Id */
    public int configId { get; private set; }

    /** 升级数据 */
    public WeaponUpgradeData upgradeData { get; private set; }
    
    public bool isMaxLevel { get { return upgradeData.isMaxLevel; } }
    public int maxLevel { get { return upgradeData.maxLevel; } }
    public int level { get { return upgradeData.level; } }
    public double cost { get { return upgradeData.cost; } }
    public float attack { get { return upgradeData.attack; } }
    public float health { get { return upgradeData.health; } }
    public float defense { get { return upgradeData.defense; } }
    public int chip { get { return upgradeData.chip; } }
    public int count { get { return upgradeData.count; } }
    public float nextAttack { get { return upgradeData.nextAttack; } }
    public float nextHealth { get { return upgradeData.nextHealth; } }
    public float nextDefense { get { return upgradeData.nextDefense; } }
    public int nextChip { get { return upgradeData.nextChip; } }
    public int nextCount { get { return upgradeData.nextCount; } }

    public float maxAttack { get { return upgradeData.maxAttack; } }
    public float minAttack { get { return upgradeData.minAttack; } }
    public float maxHealth { get { return upgradeData.maxHealth; } }
    public float minHealth { get { return upgradeData.minHealth; } }
    public float maxDefense { get { return upgradeData.maxDefense; } }
    public float minDefense { get { return upgradeData.minDefense; } }
    /// <summary>
    /// showRateText lists current stats, while showExtraRateText lists each effect config's
    /// firstExtraValue instead.
    /// </summary>
    public string showRateText { get { return getShowRateText(false); } }
    public string showExtraRateText { get { return getShowRateText(true); } }
    public string showUpgradeRateText { get { return getShowUpgradeRateText(); } }
    public string showRangeRateText { get { return getShowRangeRateText(); } }

    /** 技能列表 */
    public Dictionary<int, WeaponInstanceSkillData> skillDatas { get; private set; }
    /// <summary>
    /// Returns the first recast-flagged skill in the dictionary's enumeration order, or null when
    /// no skill has the flag.
    /// </summary>
    public WeaponInstanceSkillData recastSkillData {
        get {
            foreach (var pair in skillDatas) {
                if (pair.Value.skill.recast) {
                    return pair.Value;
                }
            }
            return null;
        }
    }
    public bool skillExist { get { return skillDatas.Count > 0; } }

    public List<ObjectKeyCount> resolveRewards { get; private set; }

    /// <summary>
    /// Sorts stronger weapons first: each side is measured by its first positive stat in the order
    /// attack, health, defense, or 0 if none, and the comparison is negated. For example attack 50
    /// against a weapon with attack 0 and health 80 compares 50 with 80 and returns 1, placing the
    /// first after the second. Any object that is not a WeaponInstanceData returns -1.
    /// </summary>
    public int CompareTo(object obj) {
        if (!(obj is WeaponInstanceData))
            return -1;
        WeaponInstanceData compareData = obj as WeaponInstanceData;
        float compareA = 0;
        if (this.attack > 0) { compareA = this.attack; }
        else if (this.health > 0) { compareA = this.health; }
        else if (this.defense > 0) { compareA = this.defense; }
        float compareB = 0;
        if (compareData.attack > 0) { compareB = compareData.attack; }
        else if (compareData.health > 0) { compareB = compareData.health; }
        else if (compareData.defense > 0) { compareB = compareData.defense; }
        return compareA.CompareTo(compareB) * -1;
    }

    /// <summary>
    /// Passes only if no rolled effect is below the current effect for the same key; equal values
    /// pass. Every key must exist in effectData.effects or the indexer throws.
    /// </summary>
    public bool successRecastBase(Dictionary<string, WeaponRecastBaseResultObject> baseResult) {
        foreach (var pair in baseResult) {
            double beforeValue = upgradeData.effectData.effects[pair.Key];
            if (pair.Value.effect < beforeValue) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Same rule for skills, comparing rolled rates instead of effects; every key must be a skill
    /// the weapon has.
    /// </summary>
    public bool successRecastSkill(Dictionary<int, WeaponRecastSkillResultObject> skillResult) {
        foreach (var pair in skillResult) {
            float beforeValue = skillDatas[pair.Key].skillValueRate;
            if (pair.Value.value < beforeValue) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// With extra set, each line shows the effect config's firstExtraValue instead of the current
    /// stat; either way only attack, health and defense produce lines, joined by newlines.
    /// </summary>
    public string getShowRateText(bool extra) {
        string rateText = string.Empty;

        int index = 0;
        foreach (var one in upgradeData.effectData.config.effects) {
            float showValue = 0;
            string formatText = string.Empty;
            if (one.Key == "attack") {
                showValue = extra ? (float)one.Value.firstExtraValue : attack;
                if (config.countByPercent) {
                    formatText = Common.LocalizedStringForKey("攻击力: +{0}%", true);
                } else {
                    formatText = Common.LocalizedStringForKey("攻击力: +{0}", true);
                }
            } else if (one.Key == "health") {
                showValue = extra ? (float)one.Value.firstExtraValue : health;
                if (config.countByPercent) {
                    formatText = Common.LocalizedStringForKey("血量: +{0}%", true);
                } else {
                    formatText = Common.LocalizedStringForKey("血量: +{0}", true);
                }
            } else if (one.Key == "defense") {
                showValue = extra ? (float)one.Value.firstExtraValue : defense;
                if (config.countByPercent) {
                    formatText = Common.LocalizedStringForKey("减伤: +{0}%", true);
                } else {
                    formatText = Common.LocalizedStringForKey("减伤: +{0}", true);
                }
            } else {
                continue;
            }
            if (index > 0) rateText += "\n";
            // Percent mode scales by 100 and rounds, so 0.15 shows 15; flat mode rounds up, so 7.2
            // shows 8.
            rateText += string.Format(formatText, config.countByPercent ? Mathf.RoundToInt(showValue * 100) : Mathf.CeilToInt(showValue));
            index++;
        }
        return rateText;
    }

    /// <summary>
    /// Shows each stat's current value and the gain at the next level. With attack 0.12 and
    /// nextAttack 0.15 in percent mode the line shows 12% and a gain of 3%; in flat mode 10.2 and
    /// 11.5 show 11 and a gain of 2, because each number is rounded up on its own.
    /// </summary>
    public string getShowUpgradeRateText() {
        string rateText = string.Empty;

        int index = 0;
        foreach (var one in upgradeData.effectData.config.effects) {
            float nowValue = 0;
            float nextValue = 0;
            string formatText = string.Empty;
            if (one.Key == "attack") {
                nowValue = attack;
                nextValue = nextAttack;
                if (config.countByPercent) {
                    formatText = Common.LocalizedStringForKey("攻击力: +{0}% (↑+{1}%)", true);
                } else {
                    formatText = Common.LocalizedStringForKey("攻击力: +{0} (↑+{1})", true);
                }
            } else if (one.Key == "health") {
                nowValue = health;
                nextValue = nextHealth;
                if (config.countByPercent) {
                    formatText = Common.LocalizedStringForKey("血量: +{0}% (↑+{1}%)", true);
                } else {
                    formatText = Common.LocalizedStringForKey("血量: +{0} (↑+{1})", true);
                }
            } else if (one.Key == "defense") {
                nowValue = defense;
                nextValue = nextDefense;
                if (config.countByPercent) {
                    formatText = Common.LocalizedStringForKey("减伤: +{0}% (↑+{1}%)", true);
                } else {
                    formatText = Common.LocalizedStringForKey("减伤: +{0} (↑+{1})", true);
                }
            } else {
                continue;
            }
            // The gain is taken from the unrounded values, before either is formatted.
            float showValue = nextValue - nowValue;
            if (index > 0) rateText += "\n";
            rateText += string.Format(formatText, config.countByPercent ? Mathf.RoundToInt(nowValue * 100) : Mathf.CeilToInt(nowValue), config.countByPercent ? Mathf.RoundToInt(showValue * 100) : Mathf.CeilToInt(showValue));
            index++;
        }
        return rateText;
    }

    /// <summary>
    /// Range text from the upgrade data's min and max stats, built and formatted the same way as
    /// the range text in WeaponData.
    /// </summary>
    public string getShowRangeRateText() {
        string rateText = string.Empty;

        int index = 0;
        foreach (var one in upgradeData.effectData.config.effects) {
            float min = 0;
            float max = 0;
            string formatText = string.Empty;
            if (one.Key == "attack") {
                min = minAttack;
                max = maxAttack;
                if (config.countByPercent) {
                    formatText = Common.LocalizedStringForKey("(范围: [color=#FE7B00]+{0}%~{1}%[/color])", true);
                } else {
                    formatText = Common.LocalizedStringForKey("(范围: [color=#FE7B00]+{0}~{1}[/color])", true);
                }
            } else if (one.Key == "health") {
                min = minHealth;
                max = maxHealth;
                if (config.countByPercent) {
                    formatText = Common.LocalizedStringForKey("(范围: [color=#FE7B00]+{0}%~{1}%[/color])", true);
                } else {
                    formatText = Common.LocalizedStringForKey("(范围: [color=#FE7B00]+{0}~{1}[/color])", true);
                }
            } else if (one.Key == "defense") {
                min = minDefense;
                max = maxDefense;
                if (config.countByPercent) {
                    formatText = Common.LocalizedStringForKey("(范围: [color=#FE7B00]+{0}%~{1}%[/color])", true);
                } else {
                    formatText = Common.LocalizedStringForKey("(范围: [color=#FE7B00]+{0}~{1}[/color])", true);
                }
            } else {
                continue;
            }
            if (index > 0) rateText += "\n";
            rateText += string.Format(formatText, config.countByPercent ? Mathf.RoundToInt(min * 100) : Mathf.CeilToInt(min), config.countByPercent ? Mathf.RoundToInt(max * 100) : Mathf.CeilToInt(max));
            index++;
        }
        return rateText;
    }

    /// <summary>
    /// Needs both gold for cost and weapon chips for chip; chips are looked up by configId, the
    /// weapon type, not by the instance id. At max level it returns false before any resource
    /// lookup.
    /// </summary>
    public bool canUpgrade {
        get {
            if (isMaxLevel) return false;
            ResourceData gold = DataHandler<ResourceDataHandler>.Instance.GetCacheData((int)ResourceType.Gold);
            WeaponChipData wis = DataHandler<WeaponChipDataHandler>.Instance.getWeaponChipData(configId);
            return gold.CheckEnough(cost) && wis.CheckEnough(chip);
        }
    }

    #endregion;

    #region Override;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void initialize() {
        // The containers are created here, so initialize must run before either reload path fills
        // them.
        base.initialize();
        resolveRewards = new List<ObjectKeyCount>();
        upgradeData = new WeaponUpgradeData();
        skillDatas = new Dictionary<int, WeaponInstanceSkillData>();
    }

    /// <summary>
    /// 重载根据配置
    /// </summary>
    protected override void reloadDataByConfig() {
        base.reloadDataByConfig();
        configId = config.id;
        upgradeData.reloadDataByConfig(config.upgrade);
        if(config.skills.Count > 0) {
            // Skills are drawn with ListConvert.getRandomOneByRemove from a copy, leaving
            // config.skills untouched; the loop stops early once the copy is empty, and each skill
            // gets a random rate from FloatConvert.toCCRandom01(1).
            List<WeaponSkillConfig> sList = new List<WeaponSkillConfig>(config.skills);
            for(int i = 0; i < config.skillCount; i++) {
                if(sList.Count == 0) break;
                WeaponSkillConfig sConfig = ListConvert.getRandomOneByRemove(sList);
                WeaponInstanceSkillData isd = new WeaponInstanceSkillData(sConfig.id, FloatConvert.toCCRandom01(1), sConfig);
                skillDatas[isd.skillId] = isd;
            }
        }
    }

    /// <summary>
    /// 重载数据
    /// </summary>
    protected override void reloadDataByData(Dictionary<string, object> parameters) {
        base.reloadDataByData(parameters);
        id = DictionaryConvert.intValue(parameters, "id");
        configId = DictionaryConvert.intValue(parameters, "configId");
        Dictionary<string, object> upgradeParam = DictionaryConvert.dictionaryValue(parameters, "upgrade");
        // This top-level level key is used only for saves that lack an upgrade dictionary.
        int level = DictionaryConvert.intValue(parameters, "level");

        //兼容旧数据模式;
        if(upgradeParam == null) {
            if(level > 0) {
                upgradeParam = new Dictionary<string, object>();
                upgradeParam["id"] = config.upgrade.id;
                upgradeParam["effect"] = new Dictionary<string, object>() { { "level", level } };
                upgradeData.reloadDataByData(upgradeParam, config.upgrade);
            } else {
                upgradeData.reloadDataByConfig(config.upgrade);
            }
        } else {
            upgradeData.reloadDataByData(upgradeParam, config.upgrade);
        }
        // skillList holds one id-and-rate entry per skill, as written by updateValue; ids no
        // longer in the weapon skill config are dropped.
        Dictionary<string, object> skillDic = DictionaryConvert.dictionaryValue(parameters, "skillList");
        if(skillDic != null) {
            foreach(var one in skillDic) {
                Dictionary<string, object> params2 = ObjectConvert.toDictionary(one.Value);
                int id = DictionaryConvert.intValue(params2, "id");
                float rate = DictionaryConvert.floatValue(params2, "rate");
                WeaponSkillConfig skillConfig = null;
                if(DataHandler<WeaponDataHandler>.Instance.configRoot.skills.TryGetValue(id, out skillConfig)) {
                    WeaponInstanceSkillData isd = new WeaponInstanceSkillData(id, rate, skillConfig);
                    skillDatas[isd.skillId] = isd;
                }
            }
        } else {
            // Saves without skillList hold at most one skill in skillId and skillValueRate;
            // skillId 0 means none, and a missing rate defaults to 0.5.
            float skillRate = DictionaryConvert.floatValue(parameters, "skillValueRate", 0.5f);
            int skillId = DictionaryConvert.intValue(parameters, "skillId", 0);
            if(skillId != 0) {
                WeaponSkillConfig skillConfig = null;
                if(DataHandler<WeaponDataHandler>.Instance.configRoot.skills.TryGetValue(skillId, out skillConfig)) {
                    WeaponInstanceSkillData isd = new WeaponInstanceSkillData(skillId, skillRate, skillConfig);
                    skillDatas[isd.skillId] = isd;
                }
            }
        }
        // Tops up to config.skillCount, never below zero. For example skillCount 3 with two
        // restored skills rolls one more, chosen from config skills the weapon does not already
        // have.
        int skillCount = Mathf.Max(config.skillCount - skillDatas.Count, 0);
        if(skillCount > 0) {
            List<WeaponSkillConfig> sList = new List<WeaponSkillConfig>(config.skills);
            // Excluding owned ids keeps a new roll from overwriting a restored skill and its rate
            // in skillDatas.
            sList.RemoveAll(delegate (WeaponSkillConfig x) {
                return skillDatas.ContainsKey(x.id);
            });
            for(int i = 0; i < skillCount; i++) {
                if(sList.Count == 0) break;
                WeaponSkillConfig sConfig = ListConvert.getRandomOneByRemove(sList);
                WeaponInstanceSkillData isd = new WeaponInstanceSkillData(sConfig.id, FloatConvert.toCCRandom01(1), sConfig);
                skillDatas[isd.skillId] = isd;
            }
        }
    }

    /// <summary>
    /// 更新缓存信息
    /// </summary>
    protected override void updateValue() {
        base.updateValue();
        // Each skill is saved as its own id-and-rate dictionary keyed by skill id, the shape
        // reloadDataByData reads back from skillList.
        Dictionary<int, object> cDic = new Dictionary<int, object>();
        foreach(var one in skillDatas) {
            cDic[one.Key] = one.Value.toCacheData();
        }
        cacheData["skillList"] = cDic;
    }
    #endregion;

    //**** 升级 ****;
    public void upgradeLevel(int level = 1) {
        upgradeData.upgradeLevel(1);
    }

    /// <summary>
    /// 重载分解奖励
    /// </summary>
    public void reloadResolveRewards() {
        // Builds the rewards for breaking the weapon down: chips, honor and gold, each an upgrade
        // data amount scaled by the config's resolve factor and added only when positive. Only the
        // chip amount is rounded; resolveChip 7 with factor 0.3 gives 2.1, so 2 chips of the
        // weaponChip item for this config id.
        resolveRewards.Clear();
        double resolveChip = Mathd.Round(upgradeData.resolveChip * config.resolve.chip);
        if(resolveChip > 0) {
            resolveRewards.Add(new ObjectKeyCount("weaponChip" + config.id, resolveChip));
        }
        double resolveHonor = upgradeData.resolveHonor * config.resolve.honor;
        if(resolveHonor > 0) {
            resolveRewards.Add(new ObjectKeyCount("honor", resolveHonor));
        }
        double resolveCost = upgradeData.resolveCost * config.resolve.cost;
        if(resolveCost > 0) {
            resolveRewards.Add(new ObjectKeyCount("resourceGold", resolveCost));
        }
    }

    //**** 缓存数据 ****;
    public override Dictionary<string, object> toCacheData() {
        cacheData["id"] = id;
        cacheData["configId"] = configId;
        cacheData["upgrade"] = upgradeData.toCacheData();
        // Each skill refreshes its own dictionary, the same objects updateValue places under
        // skillList, so those entries pick up the current rates.
        foreach(var one in skillDatas) {
            one.Value.toCacheData();
        }
        return base.toCacheData();
    }

    #region 再铸功能;

    /// <summary>
    /// Rolls a new base slot and rate for each effect that has range data, without changing the
    /// weapon; returns null when the config has no recast settings.
    /// </summary>
    public Dictionary<string, WeaponRecastBaseResultObject> getRecastBaseObject() {
        WeaponRecastConfig recast = config.recast;
        if(recast == null) return null;
        Dictionary<string, WeaponRecastBaseResultObject> values = new Dictionary<string, WeaponRecastBaseResultObject>();
        foreach (var one in upgradeData.effectData.config.effects) {
            UnitBaseRangeData dataRange = DictionaryConvert.objectValue(upgradeData.effectData.effectRangeDatas, one.Key, (UnitBaseRangeData)null);
            if(dataRange != null) {
                // The base range is cut into baseValues.Count slots of split sub-slots each,
                // numbered 0 to valueNum - 1; num is one sub-slot's width in rate terms.
                int valueNum = one.Value.baseValues.Count * recast.baseCons.split;
                float num = 1.0f / recast.baseCons.split;
                // Current sub-slot: slot times split plus the sub-slot holding baseRate, clamped
                // to 0..2. With split 3, baseIndex 1 and baseRate 0.5, floor(0.5 / 0.333) is 1, so
                // beginNum is 4.
                int beginNum = dataRange.baseIndex * recast.baseCons.split + Mathf.Clamp(Mathf.FloorToInt(dataRange.baseRate / num), 0, 2);
                // The candidate window reaches prev sub-slots down and next up, bounded by the
                // ends of the range. With 4 slots (valueNum 12), prev 2 and next 3 around beginNum
                // 4, it covers sub-slots 2 to 7.
                int prevNum = Mathf.Max(0, beginNum - recast.baseCons.prev);
                int nextNum = Mathf.Min(valueNum - 1, beginNum + recast.baseCons.next);
                // A weighted offset into the window picks the new sub-slot, which is then split
                // back into slot index and sub-slot; checkNum 5 with split 3 gives index 1 and
                // sub-slot 2.
                int checkNum = prevNum + getIndexByWeight(nextNum - prevNum + 1, recast.baseCons.weight);
                int index = checkNum / recast.baseCons.split;
                int indexRestNum = checkNum % recast.baseCons.split;
                float checkNum2 = ((float)indexRestNum) / recast.baseCons.split;
                // The new rate lands inside the chosen sub-slot: its lower edge, 2/3 in the
                // example, plus toCCRandom01 of one sub-slot's width.
                float value = FloatConvert.toCCRandom01(((float)(indexRestNum + 1)) / recast.baseCons.split - checkNum2) + checkNum2;
                WeaponRecastBaseResultObject data = new WeaponRecastBaseResultObject();
                data.index = index;
                data.value = value;
                UnitBaseRangeData newDataRange = new UnitBaseRangeData();
                // The extra index and rate carry over unchanged, so only the base part is
                // rerolled.
                newDataRange.initialize(data.index, data.value, dataRange.baseExtraIndex, dataRange.baseExtraRate);

                data.effect = upgradeData.effectData.config.getEffect(upgradeData.effectData.level, one.Value, newDataRange);
                // At max level there is no next level, so nextEffect repeats the current effect.
                data.nextEffect = (upgradeData.effectData.isMaxLevel ? data.effect : upgradeData.effectData.config.getEffect(upgradeData.effectData.level + 1, one.Value, newDataRange));
                values[one.Key] = data;
            }
        }
        return values;
    }

    /// <summary>
    /// Rolls a new rate for each recast-flagged skill from the config's skill weights and computes
    /// the matching effect; returns null without recast settings and applies nothing to the weapon.
    /// </summary>
    public Dictionary<int, WeaponRecastSkillResultObject> getRecastSkillObject() {
        WeaponRecastConfig recast = config.recast;
        if(recast == null) return null;
        Dictionary<int, WeaponRecastSkillResultObject> values = new Dictionary<int, WeaponRecastSkillResultObject>();
        foreach (var one in skillDatas) {
            if(one.Value.skill.recast) {
                WeaponRecastSkillResultObject data = new WeaponRecastSkillResultObject();
                data.value = getRate(recast.skill);
                data.effect = one.Value.skill.value.value(data.value);
                values[one.Key] = data;
            }
        }
        return values;
    }

    /// <summary>
    /// Extends the weights to num entries by repeating the last one, then picks an index by weight.
    /// A draw over the total has each weight subtracted in order, and the first index where the
    /// remainder drops to 0 or below wins, else 0. For example weights [5, 3, 1] with num 5 become
    /// [5, 3, 1, 1, 1], total 11.
    /// </summary>
    int getIndexByWeight(int num, List<int> list) {
        List<int> thisList = new List<int>();
        for(int i = 0; i < num; i++) {
            thisList.Add(list[Mathf.Min(list.Count - 1, i)]);
        }
        int lenght = 0;
        foreach(var one in thisList) {
            lenght += one;
        }
        int checkNum = IntConvert.toCCRandomIndex(lenght);
        int returnNum = 0;
        for(int i = 0; i < thisList.Count; i++) {
            int one = thisList[i];
            checkNum -= one;
            if(checkNum <= 0) {
                returnNum = i;
                break;
            }
        }
        return returnNum;
    }

    /// <summary>
    /// Splits 0..1 into one equal band per weight, picks a band with the same subtract-in-order
    /// draw, and returns its lower edge plus toCCRandom01 of the band width. With four weights and
    /// band 2 picked, the lower edge is 0.5 and the width 0.25.
    /// </summary>
    float getRate(List<int> thisList) {
        int lenght = 0;
        foreach(var one in thisList) {
            lenght += one;
        }
        int checkNum = IntConvert.toCCRandomIndex(lenght);
        int returnNum = 0;
        for(int i = 0; i < thisList.Count; i++) {
            int one = thisList[i];
            checkNum -= one;
            if(checkNum <= 0) {
                returnNum = i;
                break;
            }
        }
        float checkNum2 = ((float)returnNum) / thisList.Count;
        return FloatConvert.toCCRandom01(((float)(returnNum + 1)) / thisList.Count - checkNum2) + checkNum2;
    }

    /// <summary>
    /// Writes each chosen slot and rate into the effect's range data, then updateProperty
    /// recomputes the effects from them; every key must already exist in effectRangeDatas or the
    /// indexer throws.
    /// </summary>
    public void setRecastBaseObject(Dictionary<string, WeaponRecastBaseResultObject> o) {
        foreach (var one in o) {
            upgradeData.effectData.effectRangeDatas[one.Key].setBase(one.Value.index, one.Value.value);
        }
        upgradeData.effectData.updateProperty();
    }

    /// <summary>
    /// Replaces the rate of each listed skill; every key must be a skill the weapon has.
    /// </summary>
    public void setRecastSkillObject(Dictionary<int, WeaponRecastSkillResultObject> o) {
        foreach (var one in o) {
            skillDatas[one.Key].setSkillValueRate(one.Value.value);
        }
    }
    #endregion;
}
/// <summary>
/// One rolled base result: slot index, rate within the slot, and the effect it gives at the current
/// level and at the next.
/// </summary>
public class WeaponRecastBaseResultObject {
    public int index;
    public float value;
    public double effect;
    public double nextEffect;
}

/// <summary>
/// One rolled skill result: the new rate and the skill value it produces.
/// </summary>
public class WeaponRecastSkillResultObject {
    public float value;
    public double effect;
}
