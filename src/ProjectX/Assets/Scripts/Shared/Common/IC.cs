/// <summary>
/// 整数常量
/// </summary>
public static class IC
{
    /// <summary>
    /// 未找到 / 未选择
    /// </summary>
    public const int NotFound = -1;
}
