/// <summary>
/// Ids 1 to 13 are all distinct. Any new id must not reuse one of them.
/// </summary>
public class EduUI
{
    public const int Output = 1; // 点击产出球
    public const int ResourceGold = 2; // 资源栏金币
    public const int ResourceGem = 3; // 资源栏宝石
    public const int BuyButton = 4; // 资源和能量下展开的购买按钮
    public const int Lv = 5; // 头像上等级图标
    public const int Chef = 6; // 总厨师图标
    public const int RightButton = 7; // 右方展开按钮
    public const int SpeedButton = 8; // 右方展开加速按钮
    public const int Event = 9; // 右方展开活动按钮
    public const int Collect = 10; // 右方展开图鉴按钮
    public const int ReloadName = 11; // 改名引导
    public const int ResourceEnergy = 12; // 资源栏能量
    public const int ReloadAvatar = 13; // 改名引导传头像
}
