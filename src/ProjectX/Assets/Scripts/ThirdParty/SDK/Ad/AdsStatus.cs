// 广告加载状态
public enum AdsStatus
{
    /// <summary>
    /// Init is 0, so a default or zero-initialised field reads as not loaded.
    /// </summary>
    Init = 0,       // 未加载
    Request = 1,    // 加载中
    Success = 2,    // 加载成功, 可播放
    Failed = 3,     // 加载失败
}
