/// <summary>
/// 旧版本的常量
/// </summary>
public static class Const
{
    /// <summary>
    /// 武器类型：戒指类不进入武器碎片的随机
    /// </summary>
    public static class WeaponType
    {
        public const int Ring = 9;
        public const int RingEquip = 10;
    }
}
