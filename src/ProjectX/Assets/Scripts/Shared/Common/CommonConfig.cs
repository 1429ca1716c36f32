/// <summary>
/// 运行配置
/// </summary>
public static class CommonConfig
{
    /// <summary>
    /// 运行环境：dev / test / production
    /// </summary>
    public static string env = "production";

    /// <summary>
    /// 设备平台，Global.Awake 中设置
    /// </summary>
    public static string Device = "ANDROID";

    /// <summary>
    /// 时区（小时），默认取本机时区
    /// </summary>
    public static int TimeZone = (int)System.TimeZoneInfo.Local.BaseUtcOffset.TotalHours;

    /// <summary>
    /// 手机地区列表（json 数组）
    /// </summary>
    public static string MobileRegionJson = "[]";

    /// <summary>
    /// 是否显示帧率
    /// </summary>
    public static bool canShowFPS = false;

    /// <summary>
    /// 是否显示测试工具（环境变量 GAME_TEST_TOOL=1 打开，默认关闭）
    /// </summary>
    public static bool supportTestTool = System.Environment.GetEnvironmentVariable("GAME_TEST_TOOL") == "1";

    /// <summary>
    /// 数据模块是否可用定时器
    /// </summary>
    public static bool DataHandlerCanUseTimer = true;

    /// <summary>
    /// 震动开关
    /// </summary>
    public static bool TapticEngine = true;

    /// <summary>
    /// 测试时长统计的存储键
    /// </summary>
    public const string StatTestUsedTimeKey = "testUsedTime";

    /// <summary>
    /// 游戏服务器的 WebSocket 地址
    /// </summary>
    public static string WebSocketUrl = "wss://game-api.example/ws";

    /// <summary>
    /// 头像服务器地址
    /// </summary>
    public static string AvatarUrl = "https://cdn.game-api.example/avatar/";

    /// <summary>
    /// 查询 IP 所在地区的地址
    /// </summary>
    public static string GetIPInfoURL = "https://game-api.example/api/ipinfo";

    public static bool IsProduction()
    {
        return env == "production";
    }

    public static bool IsDev()
    {
        return env == "dev";
    }

    /// <summary>
    /// 渠道名
    /// </summary>
    public static string GetChannel()
    {
        return Device == "IOS" ? "appstore" : "official";
    }

    /// <summary>
    /// 应用商店评价地址
    /// </summary>
    public static string GetReviewUrl()
    {
        if (Device == "IOS")
        {
            return "itms-apps://itunes.apple.com/app/" + UnityEngine.Application.identifier + "?action=write-review";
        }
        return "market://details?id=" + UnityEngine.Application.identifier;
    }
}
