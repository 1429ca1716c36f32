/*
 * Holds one Facebook request's fields. Data builds a new dictionary from them on each read, and
 * Reload fills them back from a dictionary with the same keys.
 */
using System.Collections.Generic;

// Facebook 邀请请求
public class FacebookRequestData
{
    public string RequestId;
    public string RequestType;
    public string FromId;
    public string ToId;
    public int RequestTime;
    // 服务器已处理
    public bool Completed;
    // 已同步到服务器
    public bool Synced;
    // 请求发送对象
    public List<string> toTokens;

    // 存档内容
    public Dictionary<string, object> Data
    {
        get
        {
            // Completed and toTokens are not written here, so a Data then Reload round trip loses
            // them.
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["requestId"] = RequestId;
            data["requestType"] = RequestType;
            data["fromId"] = FromId;
            data["toId"] = ToId;
            data["requestTime"] = RequestTime;
            data["synced"] = Synced;
            return data;
        }
    }

    public void Reload(Dictionary<string, object> data)
    {
        RequestId = DictionaryConvert.stringValue(data, "requestId");
        RequestType = DictionaryConvert.stringValue(data, "requestType");
        FromId = DictionaryConvert.stringValue(data, "fromId");
        ToId = DictionaryConvert.stringValue(data, "toId");
        // A missing requestTime reads as 0 and a missing synced reads as false.
        RequestTime = DictionaryConvert.intValue(data, "requestTime", 0);
        Synced = DictionaryConvert.boolValue(data, "synced", false);
    }
}
