/// <summary>
/// Integer codes for enemy attack modes, compared against EnemyData.attackMode.
/// </summary>
public class EnemyAttackMode
{
    public const int None = 0;
    public const int Melee = 1;
    public const int Shoot = 2;
    public const int Escape = 3;
    public const int Skill = 4;
}
