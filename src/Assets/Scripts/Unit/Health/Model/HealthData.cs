/*
 * Base for a unit's health and combat stats. It clamps health between zero and max and raises
 * events on health changes, on death and on invincibility changes. It also combines lists of
 * critical and dodge entries into one result per attack. changeHealth routes through
 * changeCurrentHealth, which is also where death is detected. The stat trigger methods count how
 * often criticals, kills, dodges and invincible defenses happened. Subclasses supply benumb and
 * reduceDamage and may override the trigger hooks, which return false or do nothing here.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 单位血量数据
/// </summary>
public abstract class HealthData
{
    private bool _invincible;


    public event OnHealthChanged changeHealthEvent;
    public event OnChangeCurrentHealth changeCurrentHealthEvent;
    public event OnUnitDead unitDeadEvent;
    public event OnInvincibleChanged invincibleChangedEvent;
    public event OnCustomAction triggerCriticalEvent;

    /// <summary>
    /// 单位基础血量
    /// </summary>
    public double baseHealth { get; protected set; }
    /// <summary>
    /// 单位最大血量
    /// </summary>
    public double maxHealth { get; protected set; }
    /// <summary>
    /// 单位血量
    /// </summary>
    public double health { get; protected set; }
    /// <summary>
    /// 是否死亡
    /// </summary>
    public bool dead
    {
        // Dead means health is zero as tested by Mathd.isZero; changeCurrentHealth clamps at zero,
        // so a lethal hit lands exactly on zero.
        get { return Mathd.isZero(health); }
    }
    /// <summary>
    /// 基础攻击力
    /// </summary>
    public double baseAttack { get; protected set; }
    /// <summary>
    /// 单位攻击力
    /// </summary>
    public double attack { get; protected set; }
    /// <summary>
    /// 单位防御力
    /// </summary>
    public double defense { get; protected set; }
    /// <summary>
    /// 暴击数据
    /// </summary>
    public List<CriticalAttackData> criticalDatas { get; private set; }
    /// <summary>
    /// 闪避数据
    /// </summary>
    public List<DodgeData> dodgeDatas { get; private set; }
    /// <summary>
    /// 触发无敌防御(次数)
    /// </summary>
    public int invincibleDefenseCount { get; set; }
    /// <summary>
    /// 触发暴击(次数)
    /// </summary>
    public int triggerCriticalCount { get; set; }
    /// <summary>
    /// 触发秒杀(次数)
    /// </summary>
    public int triggerKillImmediatelyCount { get; set; }
    /// <summary>
    /// 触发闪避(次数)
    /// </summary>
    public int triggerDodgeCount { get; set; }
    /// <summary>
    /// 是否无敌
    /// </summary>
    public bool invincible
    {
        get { return _invincible; }
        set
        {
            // Only a real change raises the event.
            if (_invincible == value)
                return;
            _invincible = value;
            if (invincibleChangedEvent != null)
                invincibleChangedEvent(_invincible);
        }
    }

    protected HealthData()
    {

        criticalDatas = new List<CriticalAttackData>();
        dodgeDatas = new List<DodgeData>();
    }
    /// <summary>
    /// 改变血量
    /// </summary>
    public virtual void changeHealth(HealthObject healthObject)
    {
        double change = healthObject.realChange;
        // A kill-immediately hit removes at least all current health: with health 50 and a change
        // of -10, min(-10, -50) gives -50.
        if (healthObject.killImmediately)
            change = Mathd.Min(healthObject.realChange, -health);

        changeCurrentHealth(change,false);
    }
    public void changeCurrentHealth(double change,bool showAni = false)
    {
        // Clamps to 0..maxHealth. Health 80, max 100 and change +30 give 100, while the change
        // event still receives the unclamped +30.
        health = Mathd.Min(Mathd.Max(0, health + change), maxHealth);
        if (changeHealthEvent != null)
            changeHealthEvent(health);
        if (changeCurrentHealthEvent != null)
            changeCurrentHealthEvent(change, showAni);

        // The death event is raised after the health events, on any change that leaves health at
        // zero, even if it was already zero.
        if (dead && unitDeadEvent != null)
            unitDeadEvent();
    }

    /// <summary>
    /// 增加攻击次数
    /// </summary>
    public virtual CriticalAttackData addAttackCount()
    {
        // Every entry advances its counter before any is checked, so counts stay in step even
        // after an earlier entry triggers. The first triggered entry in list order is returned, or
        // null.
        foreach (var item in criticalDatas)
        {
            item.addAttackCount();
        }

        CriticalAttackData triggerData = null;
        foreach (var item in criticalDatas)
        {
            if (item.triggered)
            {
                triggerData = item;
                break;
            }
        }

        return triggerData;
    }

    /// <summary>
    /// 触发秒杀
    /// </summary>
    public virtual bool triggerKillImmediately()
    {
        return false;
    }

    /// <summary>
    /// 触发减速
    /// </summary>
    public virtual bool triggerBenumb()
    {
        return false;
    }

    /// <summary>
    /// 触发闪避
    /// </summary>
    public virtual DodgeData triggerDodging()
    {
        // Each dodge entry rolls on every call. The first success in list order is returned, or
        // null when none succeed or the list is empty.
        foreach (var item in dodgeDatas)
        {
            item.triggerDodge();
        }

        DodgeData triggerData = null;
        foreach (var item in dodgeDatas)
        {
            if (item.triggered)
            {
                triggerData = item;
                break;
            }
        }

        return triggerData;
    }

    #region 状态触发
    /// <summary>
    /// 触发攻击
    /// </summary>
    public virtual void triggerAttack()
    {

    }
    /// <summary>
    /// 触发防御
    /// </summary>
    public virtual void triggerDefense()
    {

    }
    /// <summary>
    /// 触发暴击
    /// </summary>
    public virtual void triggerStatCritical()
    {
        triggerCriticalCount++;

        if (triggerCriticalEvent != null)
            triggerCriticalEvent();
    }
    /// <summary>
    /// 触发秒杀
    /// </summary>
    public virtual void triggerStatKillImmediately()
    {
        triggerKillImmediatelyCount++;
    }
    /// <summary>
    /// 触发闪避
    /// </summary>
    public virtual void triggerStatDodge()
    {
        triggerDodgeCount++;
    }
    /// <summary>
    /// 触发无敌防御
    /// </summary>
    public virtual void triggerStatInvincibleDefense()
    {
        invincibleDefenseCount++;
    }
    /// <summary>
    /// 触发恢复
    /// </summary>
    public virtual void revive()
    {
        // Restores full health without going through changeCurrentHealth, so only the health event
        // fires, not the change or death events.
        health = maxHealth;
        triggerHealthEvent();
    }
    #endregion

    public void triggerHealthEvent()
    {
        if (changeHealthEvent != null)
            changeHealthEvent(health);
    }


    public virtual void clearEvents()
    {
        // Every one of the five events is emptied, so listeners must subscribe again after this.
        changeHealthEvent = null;
        changeCurrentHealthEvent = null;
        invincibleChangedEvent = null;
        unitDeadEvent = null;
        triggerCriticalEvent = null;
        
    }
    public abstract bool benumb { get; }
    public abstract double reduceDamage { get; }
}
