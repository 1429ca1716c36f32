/*
 * Holds one chapter's settings, which initialize builds from the chapter's key and parameter
 * dictionary. These cover the stage list, difficulty and magic-book exchange tiers, reward rules,
 * and adventure and book settings. After parsing, initialize derives two lists: getConfigs, the
 * weapons this chapter can yield, and dropConfigs, reward entries and currency totals merged by
 * key. The stage lookups getDifficultyConfig and getExchangeConfigs pick the last tier whose
 * startStage is not above the requested stage. ChapterConfigRoot builds the ChapterConfig objects
 * from its config object, keeps them by id, and reports the highest chapter id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChapterConfig : NSConfigObject {

    #region 属性

    /// <summary>
    /// 配置
    /// </summary>
    public Dictionary<string, object> config { get; private set; }

    /// <summary>
    /// 背景id
    /// </summary>
    public int bgId { get; private set; }

    /// <summary>
    /// 第一次战斗的武器id
    /// </summary>
    public int firstBattleWeaponId { get; private set; }

    /// <summary>
    /// 精力消耗
    /// </summary>
    public double costEnergy { get; private set; }

    /// <summary>
    /// 角色经验加成
    /// </summary>
    public double addExp { get; private set; }

    /// <summary>
    /// 奖励id
    /// </summary>
    public int rewardId { get; private set; }

    /// <summary>
    /// 重复奖励id
    /// </summary>
    public int repeatRewardId { get; private set; }

    /// <summary>
    /// 首领奖励
    /// </summary>
    public ChapterRewardRuleConfig firstReward { get; private set; }

    /// <summary>
    /// 每关奖励
    /// </summary>
    public ChapterRewardRuleConfig repeatReward { get; private set; }

    /// <summary>
    /// 通关奖励
    /// </summary>
    public ChapterRewardConfig overReward { get; private set; }

    /// <summary>
    /// 间隔奖励
    /// </summary>
    public List<ChapterRewardConfig> intervalReward { get; private set; }


    /// <summary>
    /// 敬请期待
    /// </summary>
    public bool comingSoon { get; private set; }

    /// <summary>
    /// 随机通关率
    /// </summary>
    public int passedRateMin { get; private set; }

    /// <summary>
    /// 随机通关率
    /// </summary>
    public int passedRateMax { get; private set; }

    /// <summary>
    /// 历练id
    /// </summary>
    public List<int> adventureId { get; private set; }

    /// <summary>
    /// 历练阶段
    /// </summary>
    public List<int> adventureStage { get; private set; }

    /// <summary>
    /// 奖励关卡
    /// </summary>
    public List<int> bookStage { get; private set; }

    /// <summary>
    /// 历练触发
    /// </summary>
    public List<ChapterAdventureConfig> adventureTrigger { get; private set; }

    /// <summary>
    /// 关卡配置
    /// </summary>
    public List<ChapterStageConfig> stageConfigs { get; private set; }

    /// <summary>
    /// 历练配置
    /// </summary>
    public List<StageAdventurePoolConfig> adventureConfigs { get; private set; }

    /// <summary>
    /// 魔法书替换配置
    /// </summary>
    public List<ChapterStageExchangeConfig> exchangeConfigs { get; private set; }

    /// <summary>
    /// 难度配置
    /// </summary>
    public List<ChapterDifficultyConfig> difficultyConfigs { get; private set; }

    /// <summary>
    /// 书本池
    /// </summary>
    public List<List<int>> bookPool { get; private set; }

    /// <summary>
    /// roguelike方案
    /// </summary>
    public List<List<int>> roguelike { get; private set; }

    /// <summary>
    /// 魔法书规则配置
    /// </summary>
    public ChapterBookRuleConfig bookRuleConfig { get; private set; }

    /// <summary>
    /// 额外武器配置
    /// </summary>
    public List<ChapterGetConfig> getConfigs { get; private set; }

    /// <summary>
    /// Holds the reward entries of repeatRewardId, plus gold, honor, contribution and coahuilite
    /// totals from the over and interval rewards. checkDrop rebuilds it.
    /// </summary>
    public List<ObjectKeyCount> dropConfigs { get; private set; }
    #endregion

    #region 初始化

    /// <summary>
    /// 初始化
    /// </summary>
    public override void initialize(string key, Dictionary<string, object> parameters) {
        base.initialize(key, parameters);
        // The chapter id comes from the dictionary key, not from a field inside parameters.
        id = ObjectConvert.toInt(key);
        config = parameters;
        // bgId falls back to 1 when the key is absent.
        bgId = DictionaryConvert.intValue(parameters, "bgId", 1);
        firstBattleWeaponId = DictionaryConvert.intValue(parameters, "firstBattleWeaponId");
        costEnergy = DictionaryConvert.doubleValue(parameters, "costEnergy");
        addExp = DictionaryConvert.doubleValue(parameters, "addExp");
        rewardId = DictionaryConvert.intValue(parameters, "rewardId");
        repeatRewardId = DictionaryConvert.intValue(parameters, "repeatRewardId");
        comingSoon = DictionaryConvert.boolValue(parameters, "comingSoon");
        // passedRate is a nested object with min and max, and getPassedRate interpolates between
        // the two.
        Dictionary<string, object> range = DictionaryConvert.dictionaryValue(parameters, "passedRate");
        passedRateMin = DictionaryConvert.intValue(range, "min");
        passedRateMax = DictionaryConvert.intValue(range, "max");
        roguelike = DictionaryConvert.intListListValue(parameters, "roguelike");
        adventureId = DictionaryConvert.intListValue(parameters, "adventureId");
        adventureStage = DictionaryConvert.intListValue(parameters, "adventureStage");
        adventureTrigger = DictionaryConvert.objectListValue<ChapterAdventureConfig>(parameters, "adventureTrigger");
        bookStage = DictionaryConvert.intListValue(parameters, "bookStage");

        // The exchange value can take two shapes. If the dictionary that
        // ListConvert.dictionaryValue takes from the exchange list has a positive startStage,
        // exchange is read as a list of staged tiers. Otherwise the whole exchange value is
        // wrapped as a single tier starting at stage 1, so stage 1 is still covered.
        Dictionary<string, object> firstExchange = ListConvert.dictionaryValue(DictionaryConvert.listValue(parameters, "exchange"));
        if (DictionaryConvert.intValue(firstExchange, "startStage") > 0) {
            exchangeConfigs = DictionaryConvert.objectListValue<ChapterStageExchangeConfig>(parameters, "exchange");
        } else {
            exchangeConfigs = new List<ChapterStageExchangeConfig>();
            ChapterStageExchangeConfig exchangeConfig = new ChapterStageExchangeConfig();
            exchangeConfig.initialize(new Dictionary<string, object>{
                        {
                            "startStage", 1
                        },{
                            "exchange", DictionaryConvert.objectValue(parameters, "exchange")
                        }
            });
            exchangeConfigs.Add(exchangeConfig);
        }

        difficultyConfigs = DictionaryConvert.objectListValue<ChapterDifficultyConfig>(parameters, "difficulty");
        // The tiers are sorted ascending by startStage because getDifficultyConfig stops at the
        // first tier that starts beyond the requested stage.
        difficultyConfigs.Sort((x, y) => {
            return x.startStage.CompareTo(y.startStage);
        });

        stageConfigs = new List<ChapterStageConfig>();
        // Each stage entry becomes a ChapterStageConfig in file order. The list length is the
        // stage count used by getPassedRate and by the weapon checks.
        foreach (object c in DictionaryConvert.listValue(parameters, "stage")) {
            ChapterStageConfig config = new ChapterStageConfig(ObjectConvert.toDictionary(c));
            stageConfigs.Add(config);
        }
        adventureConfigs = new List<StageAdventurePoolConfig>();
        // Ids are resolved one per entry in adventureId order, so adventureConfigs[i] belongs to
        // adventureId[i].
        foreach (int id in adventureId) {
            adventureConfigs.Add(DataHandler<StageAdventureDataHandler>.Instance.getConfig(id));
        }
        bookPool = new List<List<int>>();
        // bookPool stays an empty list when the key is missing. Each inner list is converted to
        // int element by element.
        List<object> books = DictionaryConvert.listValue(parameters, "bookPool");
        if (books != null) {
            foreach (object o in books) {
                List<int> ids = new List<int>();
                foreach (object o1 in ObjectConvert.toList(o)) {
                    ids.Add(ObjectConvert.toInt(o1));
                }
                bookPool.Add(ids);
            }
        }
        // bookRuleConfig, firstReward and repeatReward stay null when their keys are absent, so
        // readers must check for null.
        Dictionary<string, object> bookRule = DictionaryConvert.dictionaryValue(parameters, "bookRule");
        if (bookRule != null) {
            bookRuleConfig = new ChapterBookRuleConfig(bookRule);
        }

        Dictionary<string, object> firstConfig = DictionaryConvert.dictionaryValue(parameters, "firstReward");
        if (firstConfig != null) {
            firstReward = new ChapterRewardRuleConfig(firstConfig);
        }
        Dictionary<string, object> repeatConfig = DictionaryConvert.dictionaryValue(parameters, "repeatReward");
        if (repeatConfig != null) {
            repeatReward = new ChapterRewardRuleConfig(repeatConfig);
        }
        // overReward is always created, even when over is absent, so checkDrop reads it without a
        // null check.
        overReward = new ChapterRewardConfig();
        overReward.initialize(DictionaryConvert.dictionaryValue(parameters, "over"));
        intervalReward = DictionaryConvert.objectListValue<ChapterRewardConfig>(parameters, "interval");

        // The derived lists are created empty just before they are filled. checkWeapon needs
        // repeatReward and stageConfigs, and checkDrop needs overReward and intervalReward, so
        // both calls must stay after the parsing above.
        getConfigs = new List<ChapterGetConfig>();
        checkWeapon();
        dropConfigs = new List<ObjectKeyCount>();
        checkDrop();
    }


    /// <summary>
    /// 通关百分比
    /// </summary>
    public int getPassedRate(int stageId) {
        // Interpolates linearly from passedRateMin toward passedRateMax by stageId over the stage
        // count, then rounds up. For example, with 20 stages, min 50 and max 80, stageId 3 gives
        // 3/20 = 0.15, times 30 is 4.5, plus 50 is 54.5, which is returned as 55. A stageId equal
        // to the stage count gives passedRateMax.
        return Mathf.CeilToInt(stageId / (float)stageConfigs.Count * (passedRateMax - passedRateMin) + passedRateMin);
    }

    /// <summary>
    /// 难度配置
    /// </summary>
    public ChapterDifficultyConfig getDifficultyConfig(int stageIndex) {
        ChapterDifficultyConfig config = null;
        // stageIndex is 0-based while startStage is 1-based. With tiers starting at 1, 11 and 21,
        // stageIndex 14 becomes stage 15. The loop stops at the tier starting at 21 and returns
        // the one starting at 11. It returns null when the first tier starts after the stage.
        int stageId = stageIndex + 1;
        foreach (ChapterDifficultyConfig c in difficultyConfigs) {
            if (c.startStage > stageId) {
                break;
            }
            config = c;
        }
        return config;
    }

    /// <summary>
    /// 获取关卡配置
    /// </summary>
    public List<ChapterStageConfig> getStageConfigs() {
        return stageConfigs;
    }

    /// <summary>
    /// 获取替换配置
    /// </summary>
    public Dictionary<int, ChapterExchangeConfig> getExchangeConfigs(int stageId) {
        ChapterStageExchangeConfig exchangeConfig = null;
        // Walks exchangeConfigs in stored order and keeps the last tier whose startStage is not
        // above stageId. Unlike difficultyConfigs, this list is not sorted here, so it must
        // already be in ascending startStage order. stageId is compared directly with startStage,
        // with no index shift.
        foreach (ChapterStageExchangeConfig e in exchangeConfigs) {
            if (e.startStage > stageId) {
                break;
            }
            exchangeConfig = e;
        }
        return exchangeConfig.exchangeConfigs;
    }
    #endregion

    #region 武器 ==================================================

    /// <summary>
    /// 是否有对应武器
    /// </summary>
    private bool hasReward(int rewardId, int weaponId) {
        // Looks for a weaponChip entry with the given Fid in the reward list of rewardId, and
        // stops at the first match.
        List<ObjectKeyCount> keys = ConfigHandler<RewardDataHandler>.Instance.GetRewardList(rewardId);
        bool hasWeapon = false;
        foreach (ObjectKeyCount k in keys) {
            ObjectConfig oc = k.ObjectConfig;
            if (oc.Type == "weaponChip" && oc.Fid == weaponId) {
                hasWeapon = true;
                break;
            }
        }
        return hasWeapon;
    }

    /// <summary>
    /// 添加
    /// </summary>
    public void addGetConfig(int weaponId, int stageIndex, bool passed) {

        // Keeps at most one entry per weaponId. A repeated weapon keeps its first stageIndex, and
        // any registration with passed false clears the flag. So passed stays true only when every
        // registration for that weapon passed true.
        ChapterGetConfig exist = getConfigs.Find(x => {
            return x.weaponId == weaponId;
        });
        if (exist != null) {
            if (!passed) {
                exist.changePassed();
            }
        } else {
            exist = new ChapterGetConfig(weaponId, stageIndex, passed);
            getConfigs.Add(exist);
        }
    }

    /// <summary>
    /// 检查武器奖励
    /// </summary>
    private void checkWeaponReward(int rewardId, int stageIndex, bool passed) {
        // Registers every weaponChip entry in the reward list at stageIndex with passed false.
        // Other entry types are ignored.
        List<ObjectKeyCount> keys = ConfigHandler<RewardDataHandler>.Instance.GetRewardList(rewardId);
        foreach (ObjectKeyCount k in keys) {
            ObjectConfig oc = k.ObjectConfig;
            if (oc.Type == "weaponChip") {
                addGetConfig(oc.Fid, stageIndex, false);
            }
        }
    }

    /// <summary>
    /// 检查
    /// </summary>
    public void checkWeapon() {
        // Only repeatReward is registered here, as not guaranteed. When repeatReward is null,
        // nothing is added.
        checkWeaponReward(repeatReward, false);
    }

    /// <summary>
    /// 检查奖励
    /// </summary>
    private void checkWeaponReward(ChapterRewardRuleConfig ruleConfig, bool passed) {

        // Registers both the fixed id pool and every random entry's id at stageConfigs.Count, one
        // past the last 0-based stage index.
        if (ruleConfig != null) {
            foreach (int c in ruleConfig.id) {
                addGetConfig(c, stageConfigs.Count, passed);
            }
            foreach (ChapterRewardRandomConfig c in ruleConfig.randomConfigs) {
                addGetConfig(c.id, stageConfigs.Count, passed);
            }
        }
    }

    /// <summary>
    /// 检查武器获取
    /// </summary>
    public void checkWeaponGet(List<WeaponGetConfig> getConfigs, int weaponId) {
        // The parameter getConfigs is the caller's output list and shadows the field, which is
        // reached through this. Because addGetConfig keeps one entry per weapon, each call adds at
        // most one WeaponGetConfig, carrying this chapter's id and that entry's stage index.
        foreach (ChapterGetConfig c in this.getConfigs) {
            if (c.weaponId == weaponId) {
                getConfigs.Add(new WeaponGetConfig(id, c.stageIndex));
            }
        }
    }
    #endregion

    #region 掉落 ==================================================

    /// <summary>
    /// 检查掉落
    /// </summary>
    public void checkDrop() {

        // The list is rebuilt from scratch on each call, so calling again does not double count.
        dropConfigs.Clear();
        if (repeatRewardId > 0) {
            // Entries of the repeat reward are added as they are, before the currency totals.
            dropConfigs.AddRange(ConfigHandler<RewardDataHandler>.Instance.GetRewardList(repeatRewardId));
        }
        // Currency amounts are merged by key. For example, over gold 100 and two interval rewards
        // of 50 gold each make one resourceGold entry of 200, or add 200 onto any earlier entry
        // whose Key is resourceGold.
        checkDropReward(overReward);
        foreach (ChapterRewardConfig item in intervalReward) {
            checkDropReward(item);
        }
    }

    /// <summary>
    /// 检查掉落
    /// </summary>
    public void checkDropReward(ChapterRewardConfig reward) {
        // Only positive amounts create or grow an entry, so a reward with zero gold adds no
        // resourceGold entry.
        if (reward.rewardGold > 0) {
            checkDropKey("resourceGold", reward.rewardGold);
        }
        if (reward.rewardHonor > 0) {
            checkDropKey("honor", reward.rewardHonor);
        }
        if (reward.rewardContribution > 0) {
            checkDropKey("resourceContribution", reward.rewardContribution);
        }
        if (reward.rewardCoahuilite > 0) {
            checkDropKey("coahuilite", reward.rewardCoahuilite);
        }
    }

    /// <summary>
    /// 检查掉落key
    /// </summary>
    public void checkDropKey(string key, double count) {
        // Adds count to an existing entry with the same key, or appends a new entry otherwise.
        // Each key therefore appears at most once among the entries this method adds.
        ObjectKeyCount exit = dropConfigs.Find(x => {
            return x.Key == key;
        });
        if (exit != null) {
            exit.Count += count;
        } else {
            exit = new ObjectKeyCount(key, count);
            dropConfigs.Add(exit);
        }
    }
    #endregion
}

/// <summary>
/// Holds every chapter's ChapterConfig plus the shared coefficient. The parameterless constructor
/// leaves all fields null or zero.
/// </summary>
public class ChapterConfigRoot {
    /// <summary>
    /// 副本配置
    /// </summary>
    public Dictionary<int, ChapterConfig> chapterConfigs;

    /// <summary>
    /// 副本配置
    /// </summary>
    public List<ChapterConfig> chapterList;

    #region 属性 ==================================================

    /// <summary>
    /// 怪物属性计算系数
    /// </summary>
    public float coefficient { get; private set; }

    /// <summary>
    /// 最大副本
    /// </summary>
    public int maxChapter { get; private set; }
    #endregion

    #region 构造 ==================================================

    /// <summary>
    /// 构造
    /// </summary>
    public ChapterConfigRoot() {
    }

    /// <summary>
    /// 构造
    /// </summary>
    public ChapterConfigRoot(Dictionary<string, object> config) {
        chapterConfigs = DictionaryConvert.objectDictValueByDict<ChapterConfig>(config, "config");
        chapterList = DictionaryConvert.getValuesList(chapterConfigs);
        // chapterList holds the same objects as chapterConfigs, sorted by ascending id.
        chapterList.Sort((x, y) => {
            return x.id.CompareTo(y.id);
        });
        // maxChapter is the largest chapter id, or 0 when there are no chapters. ChapterDataRoot
        // clamps its progress to this value.
        maxChapter = 0;
        foreach(ChapterConfig c in chapterList) {
            maxChapter = Mathf.Max(maxChapter, c.id);
        }
        coefficient = DictionaryConvert.floatValue(config, "coefficient");
    }
    #endregion

    #region 方法 ==================================================

    /// <summary>
    /// 查询副本配置
    /// </summary>
    public ChapterConfig getChapterConfig(int chapterId) {
        // Returns null instead of throwing when chapterId is unknown.
        return DictionaryConvert.objectValue<int, ChapterConfig>(chapterConfigs, chapterId, null);
    }
    #endregion
}
