/// <summary>
/// 敌人攻击方式 (EnemyData.attackMode)
/// </summary>
public class AttackMode
{
    /// <summary>
    /// Values run from 1 to 5, so an attackMode of 0 matches none.
    /// </summary>
    public const int Melee = 1;
    public const int Shooter = 2;
    public const int MeleeObstacle = 3;
    public const int Charge = 4;
    public const int RangeObstacle = 5;
}
