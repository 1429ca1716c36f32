/// <summary>
/// Holds notification name constants for guide and UI events, grouped into quick buy, speed and
/// shop buttons, food handling steps, prop and shop purchases, and event navigation. Each value is
/// the same text as its member name, so every name is distinct and a string seen in a log maps
/// straight back to its member.
/// </summary>
public class EducationNotification {
    public const string QuickBuyNotification = "QuickBuyNotification"; // 点击加号图标(引导要求食物加完后再引导)

    public const string SpeedBtnNotification = "SpeedBtnNotification"; // 点击加速通知
    public const string ShopBtnNotification = "ShopBtnNotification";

    public const string FoodCompoundSuccessNotification = "FoodCompoundSuccessNotification"; // 合成成功
    public const string FoodStartDragNotification = "FoodStartDragNotification"; // 开始下拖
    public const string FoodStopDragNotification = "FoodStopDragNotification"; // 停止下拖(温度设备指的在温度区)
    public const string FoodStartCircleNotification = "FoodStartCircleNotification"; // 开始转圈
    public const string FoodStartStayNotification = "FoodStartStayNotification"; // 停留开始
    public const string FoodGetCirleOutputNotification = "FoodGetCirleOutputNotification"; // 转圈获得产出
    public const string FoodActivatePrepareOverNotification = "FoodActivatePrepareOverNotification"; // 激活准备期结束
    public const string FoodActivateStayNotification = "FoodActivateStayNotification"; // 激活停留

    /// <summary>
    /// Chef purchases have both a success name and a failure name, while food purchases have only a
    /// success name.
    /// </summary>
    public const string PropWindowTapGemNotification = "PropWindowTapGemNotification"; // 道具界面点击使用宝石
    public const string ShopWindowTapChefGemNotification = "ShopWindowTapChefGemNotification"; // 商店界面使用宝石买厨子
    public const string ShopWindowBuyFoodSuccessNotification = "ShopWindowBuyFoodSuccessNotification"; // 购买食物成功
    public const string ShopWindowBuyChefSuccessNotification = "ShopWindowBuyChefSuccessNotification"; // 购买厨子成功
    public const string ShopWindowBuyChefFailNotification = "ShopWindowBuyChefFailNotification"; // 购买厨子失败

    /// <summary>
    /// Navigation to the event scene and to the event window are kept as separate notifications.
    /// </summary>
    public const string GoEventSceneNotification = "GoEventSceneNotification";
    public const string GoEventWindowNotification = "GoEventWindowNotification";
}
