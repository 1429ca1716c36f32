/*
 * Holds a list of counts and, after each reloadReward, a map from each picked id to the counts
 * drawn for it. average is the integer mean of the counts and is fixed at construction.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterRewardPoolConfig {

    #region 属性 

    /// <summary>
    /// 数量
    /// </summary>
    public List<int> count { get; private set; }

    /// <summary>
    /// 每次选择的配置
    /// </summary>
    public Dictionary<int, int> selectReward { get; private set; }

    /// <summary>
    /// 平均值
    /// </summary>
    public int average { get; private set; }
    #endregion

    #region 构造 

    /// <summary>
    /// 构造
    /// </summary>
    public ChapterRewardPoolConfig(Dictionary<string, object> config) {
        count = DictionaryConvert.intListValue(config, "count");
        selectReward = new Dictionary<int, int>();
        int sum = 0;
        foreach (int v in count) {
            sum += v;
        }
        // Integer division truncates: counts [3, 4, 6] sum to 13 and give an average of 4.
        average = sum / count.Count;
    }
    #endregion

    #region 方法 

    /// <summary>
    /// 重新加载奖励
    /// </summary>
    public void reloadReward(List<int> ids) {
        selectReward.Clear();
        // Counts are drawn from a copy without reusing a slot, so count itself never changes. An
        // id that appears twice in ids sums both draws: ids [8, 8] with draws 3 and 6 map 8 to 9.
        List<int> countList = ListConvert.copy(count);
        foreach (int id in ids) {
            int rate = ListConvert.getRandomOneByRemove(countList);
            int rateCount = 0;
            selectReward.TryGetValue(id, out rateCount);
            rateCount += rate;
            selectReward[id] = rateCount;
        }
    }
    #endregion
}
