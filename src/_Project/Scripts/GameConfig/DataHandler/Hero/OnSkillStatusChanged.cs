/// <summary>
/// Handler signature passed whether the skill is usable and a count.
/// </summary>
public delegate void OnSkillStatusChanged(bool canUseSkill, int skillCount);
