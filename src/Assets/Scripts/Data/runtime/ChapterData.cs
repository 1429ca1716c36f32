/*
 * Holds per-chapter saved state: the chapter id, the number of battles started, and two reward
 * pool indices. A new entry comes from reloadDataByConfig, which takes the id from the config and
 * zeroes both indices. reloadDataByData restores all four values from saved keys. gameStart counts
 * a battle, and toCacheData writes the same four keys that reloadDataByData reads.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 副本数据
/// </summary>
public class ChapterData : UnitSimpleData<ChapterConfig> {
    
    /// <summary>
    /// Taken from config.id for new entries and from the saved chapterId field otherwise.
    /// ChapterDataRoot stores the entry under this id.
    /// </summary>
    public int id { get; private set; }

    /// <summary>
    /// 战斗次数
    /// </summary>
    public int battleCount { get; private set; }

    /// <summary>
    /// 首次奖励池序号
    /// </summary>
    public int firstRewardPoolIndex { get; private set; }

    /// <summary>
    /// 重复奖励池序号
    /// </summary>
    public int repeatRewardPoolIndex { get; private set; }

    /// <summary>
    /// 首次战斗
    /// </summary>
    public bool firstBattle {
        get {
            // True only after exactly one gameStart call. A count of 0, or of 2 or more, gives
            // false.
            return battleCount == 1;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void initialize() {
        base.initialize();
    }

    /// <summary>
    /// 通过配置初始化
    /// </summary>
    protected override void reloadDataByConfig() {
        base.reloadDataByConfig();
        id = config.id;
        // battleCount is not touched here and keeps its current value.
        firstRewardPoolIndex = 0;
        repeatRewardPoolIndex = 0;
    }

    /// <summary>
    /// 通过数据重载
    /// </summary>
    protected override void reloadDataByData(Dictionary<string, object> parameters) {
        base.reloadDataByData(parameters);

        id = DictionaryConvert.intValue(parameters, "chapterId");
        battleCount = DictionaryConvert.intValue(parameters, "battleCount");
        firstRewardPoolIndex = DictionaryConvert.intValue(parameters, "firstRewardPoolIndex");
        repeatRewardPoolIndex = DictionaryConvert.intValue(parameters, "repeatRewardPoolIndex");
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    public void gameStart() {
        battleCount++;
    }

    /// <summary>
    /// 缓存数据转换
    /// </summary>
    override public Dictionary<string, object> toCacheData() {
        // The fields are written into cacheData before base.toCacheData produces the result.
        cacheData["chapterId"] = id;
        cacheData["battleCount"] = battleCount;
        cacheData["firstRewardPoolIndex"] = firstRewardPoolIndex;
        cacheData["repeatRewardPoolIndex"] = repeatRewardPoolIndex;
        return base.toCacheData();
    }
}
