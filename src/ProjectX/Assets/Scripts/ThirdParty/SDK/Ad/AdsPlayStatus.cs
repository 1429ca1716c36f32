// 广告播放状态
public enum AdsPlayStatus
{
    /// <summary>
    /// Values start at 1, so a default zero value matches no named status.
    /// </summary>
    Show = 1,       // 播放中
    Rewarded = 2,   // 看完, 发放奖励
    Rejected = 3,   // 未看完
}
