/// <summary>
/// 服务器错误码（服务器消息中 "ret" 的值）；本地化键 ServerErrorKey{错误码}
/// </summary>
public enum ServerErrorCode
{
    // 成功
    OK = 0,
    NO_ERROR = 0,
    // 消息解析失败
    MESSAGE_DECODE_FAIL = 1,
    // 请求超时
    REQUEST_OVERTIME = 2,
    // 重新加载时清掉的请求
    REQUEST_CLEAN_ONRELOAD = 3,
    // 连接令牌错误
    SOCKET_TOKEN_WRONG = 4,
    // 连接被重置
    RESET_USER_SOCKET_CONNECTION = 5,
    // 名字不合法
    ILLEGAL_NAME = 6,
    // 金币不足
    GOLD_NOT_ENOUGH = 7,
    // 钻石不足
    GEM_NOT_ENOUGH = 8,
    // 物品不足
    OBJECT_NOT_ENOUGH = 9
}
