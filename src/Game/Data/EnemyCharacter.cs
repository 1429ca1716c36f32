/*
 * Names enemy character ids as constants and answers whether an id plays its death animation once,
 * by checking membership in a fixed set.
 */
using System.Collections.Generic;

public class EnemyCharacter
{
    public const int Normal = 1;
    public const int Archer = 2;
    public const int Fat = 3;
    public const int Sword = 6;
    public const int Needle = 9;
    public const int BeadsFat = 12;
    public const int Boar = 16;
    public const int Chest = 17;

    /// <summary>
    /// 单次播放死亡动画的敌人列表，使用该列表的敌人，在最后一次受击时，不会抖动
    /// </summary>
    static private HashSet<int> SingleDeadAnimeList = new HashSet<int> { EnemyCharacter.Fat, EnemyCharacter.BeadsFat, EnemyCharacter.Boar, EnemyCharacter.Chest };

    /// <summary>
    /// Fat, BeadsFat, Boar and Chest return true; Normal, Archer or any other id returns false.
    /// </summary>
    static public bool isSingleDeadAnime(int character)
    {
        return SingleDeadAnimeList.Contains(character);
    }
}
