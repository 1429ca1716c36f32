/// <summary>
/// 武器升级数值类型 (WeaponUpgradeConfig.type)
/// </summary>
public class WeaponUpgradeType
{
    public const int Percentage = WeaponUpgradeConfig.UpgradePercent;   // 百分比
}
