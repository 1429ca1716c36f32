/*
 * Base for units with health. Hidden, invincible and hide-UI states are reference counts that turn
 * into flags and raise events only when the flag changes. Health changes pass through one
 * HealthObject, the unit data and the skill manager's hooks. Facing and centre x drive the
 * position tests against other units. Head UI nodes are kept per priority, and only the newest
 * node of the highest non-empty priority is shown; prepareCreate must build headObjs before the
 * pool hooks or head node methods run.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

public abstract class HealthUnit : Unit
{
    #region 对象数据
    public abstract HealthData unitData { get; }
    /// <summary>
    /// Several sources can hide the unit independently; it stays hidden while this count is above
    /// zero.
    /// </summary>
    private int _hiddenCount = 0;//隐藏计数
    protected bool _isHidden = false;//隐藏
    private int _invincibleCount = 0;// 无敌计数
    #endregion

    #region 回调
    public event OnHealthNodeChanged hideUIChangedEvent;
    public event OnChangeHidden hiddenChangedEvent;
    public event OnUnitOnAttacked unitOnAttackedEvent;
    public event OnCustomAction changeHeadUIEvent;
    public event OnCustomAction triggerInvincibleDefenseEvent;
    public event OnUnitCriticalAttack triggerCriticalAttackEvent;
    public event OnUnitDodge triggerDodgeEvent;
    #endregion

    //其他参数 以下参数会随时重置
    public virtual string weaponClass => null;
    public override bool active => !unitData.dead;
    public override bool assailable => active && enable && !deleteLater && !isHidden;
    public override bool inScene => enable && !deleteLater && !isHidden;
    public bool isFaceRight => direction > 0;
    public float direction => node.scale.x;
    public float showTime { get; protected set; }//Ui被显示时间 单位秒
    /// <summary>
    /// Going from 2 to 1 keeps isHidden true; only 1 to 0 shows the unit again.
    /// </summary>
    public int hiddenCount
    {
        get { return _hiddenCount; }
        set
        {
            if (_hiddenCount == value)
                return;
            _hiddenCount = value;
            isHidden = _hiddenCount > 0;
        }
    }
    /// <summary>
    /// Setting this directly leaves hiddenCount alone, so the next count change overwrites it.
    /// </summary>
    public bool isHidden
    {
        get { return _isHidden; }
        set
        {
            if (_isHidden == value)
                return;
            _isHidden = value;

            // 隐藏后 计时归零
            showTime = 0;
            hiddenChangedEvent?.Invoke(_isHidden);
        }
    }
    /// <summary>
    /// The count is mirrored into unitData.invincible as a flag.
    /// </summary>
    public int invincibleCount
    {
        get { return _invincibleCount; }
        set
        {
            if (_invincibleCount == value)
                return;
            _invincibleCount = value;
            unitData.invincible = _invincibleCount > 0;
        }
    }

    protected override void prepareCreate()
    {
        base.prepareCreate();
        headObjs = new Dictionary<int, List<GObject>>();
    }

    #region 回收处理
    /// <summary>
    /// These counters go through their setters, so a unit that was hidden or had hidden UI raises
    /// its events when reset. startHeadNode clears the lists without reloading.
    /// </summary>
    public override void popExtraParts()
    {
        base.popExtraParts();
        showTime = 0;
        hiddenCount = 0;
        hideUICount = 0;
        invincibleCount = 0;

        startHeadNode();
    }

    /// <summary>
    /// stopHeadNode reloads after clearing, so hasExtraHeadUI drops to false and changeHeadUIEvent
    /// fires if it was set.
    /// </summary>
    public override void pushExtraParts()
    {
        base.pushExtraParts();
        stopHeadNode();
    }
    #endregion
    #region 帧刷新处理
    /// <summary>
    /// Because hiding resets showTime, this measures time since the unit last became visible.
    /// </summary>
    public override void enableUpdate(float dt)
    {
        base.enableUpdate(dt);
        if (!isHidden)
            showTime += dt;//加入计时
    }

    /// <summary>
    /// Subscribers are cleared so the deleted unit stops calling back into other objects.
    /// </summary>
    protected override void deleteExtraParts()
    {
        #region 回调
        hideUIChangedEvent = null;
        unitOnAttackedEvent = null;
        hiddenChangedEvent = null;
        changeHeadUIEvent = null;
        triggerInvincibleDefenseEvent = null;
        triggerCriticalAttackEvent = null;
        triggerDodgeEvent = null;
        #endregion

        unitData.clearEvents();
        base.deleteExtraParts();
    }

    /// <summary>
    /// Empty hook for subclasses.
    /// </summary>
    public virtual void prepareTriggerAttack(Unit unit, float attackRate = 1)
    { }
    public virtual void triggerAttack(Unit unit, float attackRate = 1)
    {
        unitData.triggerAttack();
    }

    public virtual bool triggerNegative(HealthUnit unit)
    {
        return skillManager.triggerNegative(unit);
    }
    /// <summary>
    /// 改变生命
    /// </summary>
    /// <returns></returns>
    public virtual HealthObject changeHealth(HealthUnit sourceUnit, double change, int source = 0, int sourceParam = 0, bool triggerAnime = true, bool triggerSound = true)
    {
        // Every later step reads or modifies this one instance, and it is returned to the caller.
        var param = new HealthObject(sourceUnit, this, change, source, sourceParam, triggerAnime, triggerSound);
        param.changeHealth();
        // isHurt is read before the skill hooks run, so changes they make do not affect defense or
        // the attacked event.
        if (param.isHurt)
        {
            unitData.triggerDefense();
            //触发攻击者受击回调
            if (sourceUnit != null)
            {
                // Raised on the damaged unit, with the attacker as the argument.
                unitOnAttackedEvent?.Invoke(sourceUnit);
            }
        }
        //先触发伤害被劫持的概率
        skillManager.changeHealth(param);
        //再触发未来伤害的变化
        skillManager.willChangeHealth(param);
        // Unit data receives the change only after both skill hooks have run on it.
        unitData.changeHealth(param);
        skillManager.afterChangeHealth(param);
        return param;
    }
    /// <summary>
    /// Null configs and dead units are ignored.
    /// </summary>
    public void triggerDotEffect(DotConfig dotConfig, HealthUnit sourceUnit)
    {
        if (dotConfig == null || unitData.dead)
            return;
        triggerSkillInterval("UnitDotSkill", "Dot", true, new Dictionary<string, object>()
        {
            { "config",dotConfig },
            { "sourceUnit",sourceUnit },
        }, false);
    }
    #endregion

    #region unit间关系
    /// <summary>
    /// Equal x counts as not in front for either facing.
    /// </summary>
    public bool isFrontTarget(Unit unit)
    {
        if (!isFaceRight)
            return node.x > unit.node.x;
        else
            return node.x < unit.node.x;
    }
    /// <summary>
    /// Needs the same facing sign: product 0 when either direction is 0, giving false. Both face
    /// right with this at x 100 and target at 50 gives true.
    /// </summary>
    public bool isBackToTarget(HealthUnit unit)
    {
        if (!isFaceRight)
            return direction * unit.direction > 0 && node.x < unit.node.x;
        else
            return direction * unit.direction > 0 && node.x > unit.node.x;
    }
    /// <summary>
    /// Facing right, with target x 300 and width 40 and own width 60: 300 - 20 - 30 = 250. Min
    /// keeps a unit already at 200 at 200.
    /// </summary>
    public float getTargetX(Unit target)
    {
        var posX = node.x;
        if (isFaceRight)
        {
            posX = Mathf.Min(posX, target.node.x - target.node.width / 2 - node.width / 2);
        }
        else
        {
            posX = Mathf.Max(posX, target.node.x + target.node.width / 2 + node.width / 2);
        }
        return posX;
    }
    /// <summary>
    /// With widths 60 and 40 and offset 5, the target must be in front within 55 of the centre.
    /// </summary>
    public bool nearbyTarget(Unit target, float offset = 5)
    {
        if (!isFrontTarget(target))
            return false;
        var minDistance = node.width / 2 + target.node.width / 2f + offset;
        return Mathf.Abs(node.x - target.node.x) <= minDistance;
    }
    #endregion

    #region 可触发的回调计数
    /// <summary>
    /// 触发额外防御
    /// </summary>
    public void triggerInvincibleDefense()
    {
        triggerInvincibleDefenseEvent?.Invoke();
    }
    public void triggerCriticalAttack(CriticalAttackData data)
    {
        triggerCriticalAttackEvent?.Invoke(data);
    }
    public void triggerDodge(DodgeData data)
    {
        triggerDodgeEvent?.Invoke(data);
    }
    #endregion
    #region UI扩展
    /// <summary>
    /// Keyed by priority, as in HeadUIPriority. Each list keeps insertion order.
    /// </summary>
    public Dictionary<int, List<GObject>> headObjs { get; private set; }
    private int _hideUICount = 0;
    /// <summary>
    /// A change in count reloads so the shown node follows hideUI. hideUI is set first because
    /// reloadHeadUI reads it.
    /// </summary>
    public int hideUICount
    {
        get { return _hideUICount; }
        set
        {
            if (_hideUICount == value)
                return;
            _hideUICount = value;
            hideUI = _hideUICount > 0;
            reloadHeadUI();
        }
    }
    private bool _hideUI = false;
    public bool hideUI
    {
        get { return _hideUI; }
        set
        {
            if (_hideUI == value)
                return;
            _hideUI = value;
            hideUIChangedEvent?.Invoke(_hideUI);
        }
    }
    public float headUIHeight { get; private set; }
    private bool _hasExtraHeadUI = false;
    public bool hasExtraHeadUI
    {
        get { return _hasExtraHeadUI; }
        set
        {
            if (_hasExtraHeadUI == value)
                return;
            _hasExtraHeadUI = value;
            // Resetting to 60 or 0 discards any changeHeadUIHeight adjustments.
            headUIHeight = _hasExtraHeadUI ? 60 : 0;
            changeHeadUIEvent?.Invoke();
        }
    }
    private void startHeadNode()
    {
        foreach (var pair in headObjs)
        {
            pair.Value.Clear();
        }
    }
    private void stopHeadNode()
    {
        foreach (var pair in headObjs)
        {
            pair.Value.Clear();
        }
        reloadHeadUI();
    }
    /// <summary>
    /// Creates and stores an empty list the first time a priority is used.
    /// </summary>
    private List<GObject> getHeadList(int p)
    {
        List<GObject> ret;
        if (!headObjs.TryGetValue(p, out ret))
        {
            ret = new List<GObject>();
            headObjs[p] = ret;
        }
        return ret;
    }
    public void addHeadNode(GObject n, int p)
    {
        var list = getHeadList(p);
        list.Add(n);
        reloadHeadUI();
    }
    public void removeHeadNode(GObject n, int p)
    {
        var list = getHeadList(p);
        // Hidden here because reloadHeadUI only touches nodes still in the lists.
        n.visible = false;
        list.Remove(n);
        reloadHeadUI();
    }
    /// <summary>
    /// All nodes are hidden first. Then the highest key with a non-empty list wins, with key 0 or
    /// below never counting. Example: Shield [a] and Rage [b, c] leaves only c visible.
    /// </summary>
    private void reloadHeadUI()
    {
        int maxP = 0;
        foreach (var pair in headObjs)
        {
            var list = pair.Value;
            if (list.Count == 0)
                continue;
            foreach (var node in list)
            {
                node.visible = false;
            }
            maxP = Mathf.Max(maxP, pair.Key);
        }
        //有扩展血条
        hasExtraHeadUI = maxP > 0;
        if (hasExtraHeadUI)
        {
            var list = headObjs[maxP];
            list[list.Count - 1].visible = !hideUI;
        }
    }
    /// <summary>
    /// Adds to the current height, which resets whenever hasExtraHeadUI flips.
    /// </summary>
    public void changeHeadUIHeight(float height)
    {
        headUIHeight += height;
        changeHeadUIEvent?.Invoke();
    }
    #endregion
}
/// <summary>
/// Higher values win in reloadHeadUI; None never counts as extra head UI.
/// </summary>
public class HeadUIPriority
{
    public const int None = 0;
    public const int Shield = 1;
    public const int ShieldBuff = 2;
    public const int Buff = 3;
    public const int Weapon = 4;
    public const int Rage = 5;
}
