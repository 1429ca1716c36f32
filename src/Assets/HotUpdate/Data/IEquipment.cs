/// <summary>
/// 装备实例(武器、配饰)，可排序
/// </summary>
public interface IEquipment : System.IComparable
{
    /// <summary>
    /// 装备类别 (WeaponEquipType)
    /// </summary>
    int equipType { get; }
}
