/// <summary>
/// 界面设计尺寸与刘海屏留边
/// </summary>
public static class ScreenParams
{
    /// <summary>
    /// 设计宽度
    /// </summary>
    public const float Width = 720f;

    /// <summary>
    /// 设计高度
    /// </summary>
    public const float Height = 1280f;

    /// <summary>
    /// 刘海屏顶部留边
    /// </summary>
    public const float IphoneXTopHeight = 64f;

    /// <summary>
    /// 刘海屏底部留边
    /// </summary>
    public const float IphoneXBottomHeight = 48f;

    /// <summary>
    /// 引导层的排序
    /// </summary>
    public const int GuideLayerSortingOrder = 1000;
}
