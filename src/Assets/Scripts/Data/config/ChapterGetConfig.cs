/*
 * Records a weapon a chapter can give, the stage index it is tied to, and whether it is
 * guaranteed. ChapterConfig creates these through addGetConfig, and changePassed can only clear
 * passed, never set it.
 */
using UnityEngine;

public class ChapterGetConfig {

    #region 属性 ==================================================

    /// <summary>
    /// 武器id
    /// </summary>
    public int weaponId { get; private set; }

    /// <summary>
    /// 过关必得
    /// </summary>
    public bool passed { get; private set; }

    /// <summary>
    /// 关卡序号
    /// </summary>
    public int stageIndex { get; private set; }
    #endregion

    #region 构造 ==================================================

    /// <summary>
    /// 构造
    /// </summary>
    public ChapterGetConfig(int weaponId, int stageIndex, bool passed) {
        this.weaponId = weaponId;
        this.stageIndex = stageIndex;
        this.passed = passed;
    }
    #endregion

    #region 方法 ==================================================

    /// <summary>
    /// 改变过关
    /// </summary>
    public void changePassed() {
        passed = false;
    }
    #endregion
}
