/// <summary>
/// 子弹伤害方式
/// </summary>
public enum DamageType
{
    /// <summary>
    /// Underlying values run 0 to 2 in declaration order; reordering changes them.
    /// </summary>
    Once,//每个目标只造成一次伤害
    Multiply,//可多次造成伤害
    MultiplyTime//持续时间内多次造成伤害, 时间到后删除
}
