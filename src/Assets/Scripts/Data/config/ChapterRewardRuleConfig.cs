/*
 * Describes one weapon reward rule. It has a pool of weapon ids, from which reloadReward draws
 * select picks without reusing a pool slot. It also has two count pools that spread amounts over
 * those picks, plus random entries. The constructor builds weaponChipIds, the deduplicated union
 * of the id pool and the random entries' ids, which hasWeapon searches. reloadReward must run
 * before selectIds or the pools' selectReward are read for a new roll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChapterRewardRuleConfig {

    #region 属性 

    /// <summary>
    /// 间隔
    /// </summary>
    public int constInterval { get; private set; }

    /// <summary>
    /// 武器id池
    /// </summary>
    public List<int> id { get; private set; }

    /// <summary>
    /// 选择id数量
    /// </summary>
    public int select { get; private set; }

    /// <summary>
    /// 等级服常数池
    /// </summary>
    public ChapterRewardPoolConfig constConfig { get; private set; }

    /// <summary>
    /// 概率池
    /// </summary>
    public ChapterRewardPoolConfig poolConfig { get; private set; }

    /// <summary>
    /// 随机配置
    /// </summary>
    public List<ChapterRewardRandomConfig> randomConfigs { get; private set; }

    public List<int> weaponChipIds { get; private set; }

    /// <summary>
    /// 选择的id
    /// </summary>
    public List<int> selectIds { get; private set; }
    #endregion

    #region 构造 

    /// <summary>
    /// 构造
    /// </summary>
    public ChapterRewardRuleConfig(Dictionary<string, object> config) {

        constInterval = DictionaryConvert.intValue(config, "constInterval");
        id = DictionaryConvert.intListValue(config, "id");
        select = DictionaryConvert.intValue(config, "select");
        constConfig = new ChapterRewardPoolConfig(DictionaryConvert.dictionaryValue(config, "const"));
        poolConfig = new ChapterRewardPoolConfig(DictionaryConvert.dictionaryValue(config, "pool"));
        randomConfigs = DictionaryConvert.objectListValue<ChapterRewardRandomConfig>(config, "random");
        weaponChipIds = new List<int>();
        selectIds = new List<int>();

        // Order of first appearance is kept: ids [3, 5, 3] with random ids [5, 7] give [3, 5, 7].
        foreach (int i in id) {
            if (!weaponChipIds.Contains(i)) {
                weaponChipIds.Add(i);
            }
        }
        foreach (ChapterRewardRandomConfig i in randomConfigs) {
            if (!weaponChipIds.Contains(i.id)) {
                weaponChipIds.Add(i.id);
            }
        }
    }
    #endregion

    #region 方法 

    /// <summary>
    /// 拥有武器
    /// </summary>
    public bool hasWeapon(int weaponId) {
        return weaponChipIds.Contains(weaponId);
    }

    /// <summary>
    /// 重新加载奖励
    /// </summary>
    public void reloadReward() {
        selectIds.Clear();
        // Picks are removed from a copy only, which leaves the id pool intact for the next reload.
        List<int> idList = ListConvert.copy(id);
        for (int i = 0; i < select; i++) {
            int s = ListConvert.getRandomOneByRemove(idList);
            selectIds.Add(s);
        }
        // Both pools receive the same selectIds, so each pool's selectReward is keyed by the
        // picked ids.
        if (constConfig != null) {
            constConfig.reloadReward(selectIds);
        }
        if (poolConfig != null) {
            poolConfig.reloadReward(selectIds);
        }
    }
    #endregion
}
