/// <summary>
/// 战斗存档选项 (StageDataRoot.option)
/// </summary>
public enum BattleCheckOption
{
    None = 0
}
