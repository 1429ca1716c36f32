/// <summary>
/// 战斗单位分组, UnitManager 按组保存单位
/// </summary>
public class UnitGroup
{
    public const int HERO = 0;
    public const int ENEMY = 1;
    public const int HERO_BULLET = 2;
    public const int ENEMY_BULLET = 3;
    /// <summary>
    /// Number of groups, indices 0 to 4; ClassNames holds one default class name for each index in
    /// that range.
    /// </summary>
    public const int Max = 5;//第4组为宠物

    public const int Hero = HERO;

    // 每组默认创建的类名 (敌人和子弹由配置给出类名)
    public static readonly string[] ClassNames = new string[]
    {
        "Hero",
        "Foe",
        "HeroBullet",
        "EnemyBullet",
        "Pet",
    };
}
