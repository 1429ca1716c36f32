/// <summary>
/// 网络时间是否可用
/// </summary>
public static class NtpDateTime
{
    /// <summary>
    /// 已与时间服务器同步
    /// </summary>
    public static bool ConnectionEnabled()
    {
        return NTPManger.Instance.isEffective;
    }
}
