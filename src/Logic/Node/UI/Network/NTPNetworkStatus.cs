namespace EducationUI
{
    /// <summary>
    /// 网络时间出错时的提示状态
    /// </summary>
    public enum NTPNetworkStatus
    {
        // 计时，到时再提示
        Timeing,
        // 重新显示提示窗口
        ReShowWindow
    }
}
