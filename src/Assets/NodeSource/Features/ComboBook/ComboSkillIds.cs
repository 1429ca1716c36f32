/// <summary>
/// 连击技能书id (ComboId.BookSkillId)
/// </summary>
public enum ComboSkillIds
{
    HeShiTuSkill = 1010
}
