/// <summary>
/// 资源地址
/// </summary>
public static class CacheUtils
{
    /// <summary>
    /// FairyGUI 包内资源地址的前缀
    /// </summary>
    public const string URL_PREFIX = "ui://";
}
