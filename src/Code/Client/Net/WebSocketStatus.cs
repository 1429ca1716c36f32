namespace GameHTTP
{
    public enum WebSocketStatus
    {
        None = 0,
        Open = 1,       // 连线中
        Opened = 2,     // 已连线
        GetToken = 3,   // 获取Token中
        CheckToken = 4, // 验证Token中
        Establish = 5,  // 已建立
        Close = 6,      // 已关闭
    }
}
