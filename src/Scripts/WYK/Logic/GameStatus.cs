/// <summary>
/// 战斗状态 (EducationNode.status, RuleManager.updateStatus)
/// </summary>
public enum GameStatus
{
    None,
    Prepare,
    Start,
    Progress,
    Stop,
    Over
}
