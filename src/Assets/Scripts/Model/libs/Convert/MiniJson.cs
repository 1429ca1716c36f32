/// <summary>
/// 收据等 json 文本的解码：对象为 Dictionary&lt;string, object&gt;，数组为 List&lt;object&gt;
/// </summary>
public static class MiniJson
{
    public static object JsonDecode(string json)
    {
        return JsonParse.Parse(json);
    }
}
