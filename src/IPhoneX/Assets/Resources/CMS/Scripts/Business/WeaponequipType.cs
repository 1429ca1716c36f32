/// <summary>
/// 装备列表行的类型
/// </summary>
public enum WeaponequipType
{
    Title,      // 标题行
    Cell,       // 装备行
    InitCell,   // 初始装备行
}
