/*
 * Tracks one source of critical hits, either a buff, a skill book or a weapon skill, and decides
 * per attack whether it fires. A reload method fills the rates, probability and trigger count from
 * that source. addAttackCount then sets triggered for the current attack, and currentAttackRate
 * gives the damage multiplier to apply.
 */
using UnityEngine;

/// <summary>
/// 暴击附属数据
/// </summary>
public class CriticalAttackData
{
    public bool buffOver
    {
        get
        {
            return buffData != null && buffData.over;
        }

    }
    /// <summary>
    /// 暴击是否触发
    /// </summary>
    public bool triggered { get; protected set; }
    /// <summary>
    /// 目标攻击次数
    /// </summary>
    public int triggerCount { get; protected set; }
    /// <summary>
    /// 暴击概率
    /// </summary>
    public float probability { get; protected set; }
    /// <summary>
    /// 暴击伤害倍率
    /// </summary>
    public float attackRate { get; protected set; }
    /// <summary>
    /// 暴击最小伤害倍率
    /// </summary>
    public float minAttackRate { get; protected set; }
    /// <summary>
    /// 暴击最大伤害倍率
    /// </summary>
    public float maxAttackRate { get; protected set; }

    /// <summary>
    /// 当前攻击次数
    /// </summary>
    public int attackCount { get; protected set; }
    /// <summary>
    /// 触发暴击次数
    /// </summary>
    public int criticalCount { get; protected set; }
    /// <summary>
    /// 武器数据
    /// </summary>
    public WeaponUIData weaponData { get; protected set; }
    /// <summary>
    /// 武器技能数据
    /// </summary>
    public WeaponInstanceSkillData skillData { get; private set; }
    /// <summary>
    /// 临时效果数据
    /// </summary>
    public BuffData buffData { get; private set; }
    /// <summary>
    /// 技能书数据
    /// </summary>
    public BookData bookData { get; private set; }
    /// <summary>
    /// 数据类型
    /// </summary>
    public string type { get; private set; }
    /// <summary>
    /// 优先级
    /// </summary>
    public int priority { get; private set; }


    public float currentAttackRate
    {
        get
        {
            // A maximum of zero or less means a fixed rate. Otherwise the rate is random between
            // min and max: min 1.5, max 2.5 and a random 0.4 give 1.9.
            if (maxAttackRate <= 0)
                return attackRate;
            return minAttackRate + (maxAttackRate - minAttackRate) * FloatConvert.toCCRandom01();
        }
    }

    public void reloadWithBuff(BuffData buffData)
    {
        this.buffData = buffData;
        this.type = BaseEffectType.Buff;

        // Count 1 and probability 1 make the buff entry roll on every attack against a threshold
        // of 1.
        this.triggerCount = 1;
        this.attackRate = this.buffData.config.criticalAttack;
        this.probability = 1;
        this.triggered = false;
        this.priority = CriticalPriority.Probability;
    }

    public void reloadWithBook(BookData bookData,int priority = CriticalPriority.Probability)
    {
        this.bookData = bookData;
        this.type = BaseEffectType.Book;

        this.triggered = false;
        // Book rates are scaled by the book's accRate; attackRate 2 with accRate 1.5 stores 3.
        this.attackRate = (float)(this.bookData.config.attackRate * this.bookData.accRate);
        this.maxAttackRate = (float)(this.bookData.config.maxAttackRate * this.bookData.accRate);
        this.minAttackRate = (float)(this.bookData.config.minAttackRate * this.bookData.accRate);
        this.triggerCount = this.bookData.config.triggerCount;
        this.probability = this.bookData.realValueByFloat;
        this.priority = priority;
    }
    public void reloadWithWeapon(WeaponUIData weaponData,WeaponInstanceSkillData skillData)
    {
        this.weaponData = weaponData;
        this.skillData = skillData;
        this.type = BaseEffectType.Weapon;
        this.bookData = null;

        this.triggerCount = this.skillData.skill.triggerCount;
        this.attackRate = this.skillData.skillValue;
        this.probability = this.skillData.skill.probability;
        this.triggered = false;
        this.priority = CriticalPriority.Probability;
    }

    /// <summary>
    /// Stored criticals are consumed only by entries with Count priority in addAttackCount.
    /// </summary>
    public void addCriticalCount()
    {
        criticalCount++;
    }

    public void resetAttackCount()
    {
        attackCount = 0;
    }

    public void addAttackCount()
    {
        // An expired buff does not trigger and restarts its count.
        if (buffOver)
        {
            resetAttackCount();
            triggered = false;
        }
        else if (priority == CriticalPriority.Count)
        {
            // Count priority spends one stored critical per attack. With criticalCount 2, the next
            // two attacks trigger and the third does not, and the count stops at zero.
            triggered = criticalCount > 0;
            criticalCount = Mathf.Max(0, criticalCount - 1);
        }
        else
        {
            attackCount++;

            // Otherwise every triggerCount-th attack rolls against probability and restarts the
            // count. With triggerCount 3, attacks 1 and 2 do not trigger and attack 3 rolls.
            if (attackCount >= triggerCount)
            {
                triggered = FloatConvert.toCCRandom01() <= probability;
                resetAttackCount();
            }
            else
                triggered = false;
        }
    }
}
