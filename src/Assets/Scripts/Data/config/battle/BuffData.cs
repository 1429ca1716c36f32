using UnityEngine;

public class BuffData {

    #region 属性 ==================================================

    /// <summary>
    /// Buff配置
    /// </summary>
    public BuffConfig config { get; private set; }

    /// <summary>
    /// 当前层数
    /// </summary>
    public int currentCount { get; private set; }

    /// <summary>
    /// 倍率
    /// </summary>
    public int adsRate { get; private set; }

    /// <summary>
    /// 剩余层数
    /// </summary>
    public int remainingCount {
        get {
            // Clamped at 0 so using more stacks than count never reports a negative remainder.
            return Mathf.Max(0, count - currentCount);
        }
    }

    /// <summary>
    /// 层数
    /// </summary>
    public int count {
        get {
            // Example: config count 3 with an ad watched gives 6 stacks.
            return config.count * adsRate;
        }
    }

    /// <summary>
    /// 是否已经结束
    /// </summary>
    public bool over {
        get {
            return currentCount >= count;
        }
    }
    #endregion

    #region 构造 ==================================================

    /// <summary>
    /// 构造
    /// </summary>
    public BuffData(BuffConfig config, bool viewAds = false) {
        this.config = config;
        // Watching an ad doubles the stack count, so adsRate is only 1 or 2.
        adsRate = viewAds ? 2 : 1;
    }
    #endregion

    #region 方法 ==================================================

    /// <summary>
    /// 攻击
    /// </summary>
    public void attack() {
        // Attack and defense each consume one stack.
        currentCount++;
    }

    /// <summary>
    /// 防守
    /// </summary>
    public void defense() {
        currentCount++;
    }
    #endregion
}
