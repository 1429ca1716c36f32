/*
 * Maps integer ids to Chinese labels for weapon stages and equipment types in two static
 * dictionaries.
 */
using System.Collections.Generic;

public class EduWeapon
{
    /// <summary>
    /// Public static and mutable, with ids 0 to 8.
    /// </summary>
    public static Dictionary<int, string> StageNames = new Dictionary<int, string>() // id : 武器阶段
    {
        {0, "普通"},
        {1, "精良"},
        {2, "精良高阶"},
        {3, "稀有"},
        {4, "稀有高阶"},
        {5, "史诗"},
        {6, "史诗高阶"},
        {7, "传奇"},
        {8, "传奇高阶"},
    };
    public static Dictionary<int, string> WeaponNames = new Dictionary<int, string>() // id : 武器类型
    {
        {0, "武器"},
        {1, "头盔"},
        {2, "衣服"},
        {3, "配饰"},
    };
}
