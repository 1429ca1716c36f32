using FairyGUI;

/// <summary>
/// 设置：当前场景名、默认字体、常驻的公共 UI 包
/// </summary>
public sealed class SettingManager : SingletonData<SettingManager>
{
    /// <summary>
    /// 主场景名
    /// </summary>
    public const string MainSceneName = "main";

    /// <summary>
    /// 常驻的公共 UI 包
    /// </summary>
    public const string CommonPackage = "CommonUI";

    /// <summary>
    /// 当前教育场景名，切换语言后重新加载它
    /// </summary>
    public string currentSceneName { get; set; }

    private bool _commonPackageAdded;

    protected override void OnInit()
    {
        currentSceneName = MainSceneName;
        _commonPackageAdded = false;
    }

    /// <summary>
    /// 设置 FairyGUI 默认字体：每种语言一种字体，language 为空时用默认字体
    /// </summary>
    public static void SetDefaultFont(string language)
    {
        UIConfig.defaultFont = string.IsNullOrEmpty(language) ? DefaultFont : string.Format("Font-{0}", language);
    }

    /// <summary>
    /// 默认字体
    /// </summary>
    public const string DefaultFont = "Font-default";

    /// <summary>
    /// 加入公共 UI 包
    /// </summary>
    public void AddCommonPackage()
    {
        if (_commonPackageAdded)
        {
            return;
        }
        CacheManager.AddPackage(CommonPackage, null);
        _commonPackageAdded = true;
    }

    /// <summary>
    /// 移除公共 UI 包
    /// </summary>
    public void RemoveCommonPackage()
    {
        if (!_commonPackageAdded)
        {
            return;
        }
        CacheManager.RemovePackage(CommonPackage);
        _commonPackageAdded = false;
    }

    /// <summary>
    /// 重新加载游戏前清掉设置的缓存：回到主场景
    /// </summary>
    public void CleanCacheData()
    {
        currentSceneName = MainSceneName;
    }
}
