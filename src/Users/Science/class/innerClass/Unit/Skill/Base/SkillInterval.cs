/*
 * Base class for a skill attached to a unit; every hook is empty, so subclasses override only what
 * they need. UnitSkillManager creates it, sets tag, calls initialize, then startWithUnit, calls
 * update each frame, and calls stop once isDone returns true. stop clears unit, and the manager
 * skips any skill whose unit is null. mainNode, mainData and unitMgr all read through unit, so
 * they throw once the skill has stopped.
 */
using System.Collections.Generic;

/// <summary>
/// 技能基类: 由 Unit.triggerSkillInterval 按类名创建, 挂在单位的 skillManager 上逐帧刷新, isDone 时移除
/// </summary>
public class SkillInterval
{
    public string tag { get; set; }
    public Unit unit { get; private set; }
    public EducationUI.EducationNode mainNode { get { return unit.mainNode; } }
    public EducationData mainData { get { return mainNode.mainData; } }
    public UnitManager unitMgr { get { return mainNode.unitMgr; } }

    public virtual void initialize(Dictionary<string, object> parameters)
    {
    }

    /// <summary>
    /// 同标签技能再次触发时重置
    /// </summary>
    public virtual void resetElapsed(Dictionary<string, object> parameters)
    {
    }

    public virtual void startWithUnit(Unit unit)
    {
        this.unit = unit;
    }

    public virtual void update(float dt)
    {
    }

    public virtual void stop()
    {
        unit = null;
    }

    public virtual bool isDone()
    {
        return false;
    }

    #region 单位生命值变化
    public virtual void changeHealth(HealthObject healthObject)
    {
    }

    public virtual void willChangeHealth(HealthObject healthObject)
    {
    }

    public virtual void afterChangeHealth(HealthObject healthObject)
    {
    }

    /// <summary>
    /// 触发负面效果(击飞,击退,眩晕), 返回 true 表示已触发
    /// </summary>
    public virtual bool triggerNegative(HealthUnit unit)
    {
        return false;
    }
    #endregion

    #region 连击技能
    public virtual void startComboSkill(BookData bookData, int bookId)
    {
    }

    public virtual void stopComboSkill(BookData bookData, int bookId)
    {
    }
    #endregion
}
