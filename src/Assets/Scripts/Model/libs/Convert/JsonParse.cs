/*
 * Turns JSON text into plain .NET containers by reading a JToken tree and converting it
 * recursively, so callers of Parse never see Newtonsoft token types. Parse sets up the reader and
 * hands the root token to toPlain. DeserializeObject reuses Parse with a cast, while serialization
 * goes straight to JsonConvert.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// json 序列化（Newtonsoft.Json）。解析成 object / Dictionary&lt;string, object&gt; / List&lt;object&gt; 时，
/// 嵌套的对象为 Dictionary&lt;string, object&gt;，数组为 List&lt;object&gt;，整数为 long，小数为 double
/// </summary>
public static class JsonParse
{
    public static string SerializeObject(object value)
    {
        return JsonConvert.SerializeObject(value);
    }

    /// <summary>
    /// The cast is applied to Parse's plain result, so T must be object, Dictionary&lt;string,
    /// object&gt;, List&lt;object&gt; or the boxed scalar type that was read; any other T throws
    /// InvalidCastException.
    /// </summary>
    public static T DeserializeObject<T>(string json)
    {
        return (T)Parse(json);
    }

    /// <summary>
    /// 解析成普通容器
    /// </summary>
    public static object Parse(string json)
    {
        if (json == null)
        {
            return null;
        }
        using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
        {
            // Turning off date parsing keeps date-like strings as string, and the Double setting
            // keeps decimals as double rather than decimal.
            reader.DateParseHandling = DateParseHandling.None;
            reader.FloatParseHandling = FloatParseHandling.Double;
            JToken token = JToken.ReadFrom(reader);
            return toPlain(token);
        }
    }

    private static object toPlain(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                Dictionary<string, object> dict = new Dictionary<string, object>();
                foreach (JProperty property in ((JObject)token).Properties())
                {
                    dict[property.Name] = toPlain(property.Value);
                }
                return dict;
            case JTokenType.Array:
                List<object> list = new List<object>();
                foreach (JToken item in (JArray)token)
                {
                    list.Add(toPlain(item));
                }
                return list;
            case JTokenType.Null:
            case JTokenType.Undefined:
                return null;
            default:
                // Every remaining scalar token is a JValue, whose Value is the boxed string, long,
                // double or bool the reader produced.
                return ((JValue)token).Value;
        }
    }
}
