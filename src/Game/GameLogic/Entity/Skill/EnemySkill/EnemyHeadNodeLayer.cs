/// <summary>
/// 敌人头顶节点层级 (HealthUnit.addHeadNode 的优先级, 同 HeadUIPriority)
/// </summary>
public class EnemyHeadNodeLayer
{
    public const int SpecNode1 = HeadUIPriority.Shield;
    public const int SpecNode5 = HeadUIPriority.Rage;
}
