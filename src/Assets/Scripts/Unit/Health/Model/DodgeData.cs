using UnityEngine;

/// <summary>
/// 闪避附属数据
/// </summary>
public class DodgeData
{
    /// <summary>
    /// 是否触发闪避
    /// </summary>
    public bool triggered { get; protected set; }
    /// <summary>
    /// 闪避发生概率
    /// </summary>
    public float probability { get; protected set; }

    /// <summary>
    /// 武器效果是否结束
    /// </summary>
    public bool weaponOver
    {
        get { return weaponData != null && weaponData.over; }
    }
    /// <summary>
    /// 武器数据
    /// </summary>
    public WeaponUIData weaponData { get; private set; }
    /// <summary>
    /// 武器实例技能数据
    /// </summary>
    public WeaponInstanceSkillData skillData { get; private set; }
    /// <summary>
    /// 数值类型
    /// </summary>
    public string type { get; private set; }
    /// <summary>
    /// 书籍数据
    /// </summary>
    public BookData bookData { get; private set; }

    /// <summary>
    /// 书籍触发
    /// </summary>
    public void reloadWithBook(BookData bookData, float probability)
    {
        type = BaseEffectType.Book;
        this.bookData = bookData;
        this.weaponData = null;

        this.probability = probability;
        triggered = false;
    }

    /// <summary>
    /// 武器触发
    /// </summary>
    public void reloadWithWeapon(WeaponUIData weaponData, WeaponInstanceSkillData skillData)
    {
        type = BaseEffectType.Weapon;
        this.bookData = null;
        this.weaponData = weaponData;
        this.skillData = skillData;

        // For weapons the skill value is used directly as the dodge chance.
        this.probability = this.skillData.skillValue;
        triggered = false;
    }


    public void triggerDodge()
    {
        // Rolled afresh on every call, and the result holds until the next roll. A probability of
        // 0.25 dodges about one hit in four.
        triggered = FloatConvert.toCCRandom01() <= probability;
    }
}
