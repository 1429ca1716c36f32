/*
 * Extension helpers that read typed values from dictionaries of loose objects. Scalar getters
 * share tryGetValue: a null dictionary, null key, missing key or stored null gives the default,
 * and anything else goes to ObjectConvert with that default. List getters go through itemsOf, so a
 * missing key gives an empty list, and each element is converted one by one. Object getters create
 * T with new() and call its initialize, which is how config classes such as HeroConfig are built.
 * The utility helpers treat a null dictionary as empty or do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 字典取值与转换：取不到或转换不了时返回默认值
/// </summary>
public static class DictionaryConvert
{
    /// <summary>
    /// 取原值
    /// </summary>
    public static V objectValue<K, V>(this Dictionary<K, V> dict, K key, V defaultValue = default(V))
    {
        // Unlike the other getters, objectValue returns a stored null as it is instead of the
        // default.
        V value;
        if (dict == null || key == null || !dict.TryGetValue(key, out value))
        {
            return defaultValue;
        }
        return value;
    }

    public static int intValue<K, V>(this Dictionary<K, V> dict, K key, int defaultValue = 0)
    {
        V value;
        if (!tryGetValue(dict, key, out value))
        {
            return defaultValue;
        }
        // The same default is also passed to ObjectConvert for values it cannot convert.
        return ObjectConvert.toInt(value, defaultValue);
    }

    public static float floatValue<K, V>(this Dictionary<K, V> dict, K key, float defaultValue = 0f)
    {
        V value;
        if (!tryGetValue(dict, key, out value))
        {
            return defaultValue;
        }
        return ObjectConvert.toFloat(value, defaultValue);
    }

    public static double doubleValue<K, V>(this Dictionary<K, V> dict, K key, double defaultValue = 0)
    {
        V value;
        if (!tryGetValue(dict, key, out value))
        {
            return defaultValue;
        }
        return ObjectConvert.toDouble(value, defaultValue);
    }

    public static bool boolValue<K, V>(this Dictionary<K, V> dict, K key, bool defaultValue = false)
    {
        V value;
        if (!tryGetValue(dict, key, out value))
        {
            return defaultValue;
        }
        return ObjectConvert.toBool(value, defaultValue);
    }

    public static string stringValue<K, V>(this Dictionary<K, V> dict, K key, string defaultValue = null)
    {
        V value;
        if (!tryGetValue(dict, key, out value))
        {
            return defaultValue;
        }
        return ObjectConvert.toString(value, defaultValue);
    }

    public static Dictionary<string, object> dictionaryValue<K, V>(this Dictionary<K, V> dict, K key, Dictionary<string, object> defaultValue = null)
    {
        V value;
        if (!tryGetValue(dict, key, out value))
        {
            return defaultValue;
        }
        return ObjectConvert.toDictionary(value, defaultValue);
    }

    public static List<object> listValue<K, V>(this Dictionary<K, V> dict, K key, List<object> defaultValue = null)
    {
        V value;
        if (!tryGetValue(dict, key, out value))
        {
            return defaultValue;
        }
        return ObjectConvert.toList(value, defaultValue);
    }

    /// <summary>
    /// 整数列表，取不到时为空列表
    /// </summary>
    public static List<int> intListValue<K, V>(this Dictionary<K, V> dict, K key)
    {
        List<int> result = new List<int>();
        foreach (object item in itemsOf(dict, key))
        {
            // Every element is converted and none are skipped, so the result has as many entries
            // as the source list.
            result.Add(ObjectConvert.toInt(item));
        }
        return result;
    }

    public static List<float> floatListValue<K, V>(this Dictionary<K, V> dict, K key)
    {
        List<float> result = new List<float>();
        foreach (object item in itemsOf(dict, key))
        {
            result.Add(ObjectConvert.toFloat(item));
        }
        return result;
    }

    public static List<double> doubleListValue<K, V>(this Dictionary<K, V> dict, K key)
    {
        List<double> result = new List<double>();
        foreach (object item in itemsOf(dict, key))
        {
            result.Add(ObjectConvert.toDouble(item));
        }
        return result;
    }

    public static List<string> stringListValue<K, V>(this Dictionary<K, V> dict, K key)
    {
        List<string> result = new List<string>();
        foreach (object item in itemsOf(dict, key))
        {
            result.Add(ObjectConvert.toString(item));
        }
        return result;
    }

    public static List<List<int>> intListListValue<K, V>(this Dictionary<K, V> dict, K key)
    {
        List<List<int>> result = new List<List<int>>();
        foreach (object item in itemsOf(dict, key))
        {
            List<int> inner = new List<int>();
            // The empty default means an inner item that toList cannot use becomes an empty inner
            // list, so the outer count still matches the source.
            foreach (object value in ObjectConvert.toList(item, new List<object>()))
            {
                inner.Add(ObjectConvert.toInt(value));
            }
            result.Add(inner);
        }
        return result;
    }

    public static List<List<double>> doubleListListValue<K, V>(this Dictionary<K, V> dict, K key)
    {
        List<List<double>> result = new List<List<double>>();
        foreach (object item in itemsOf(dict, key))
        {
            List<double> inner = new List<double>();
            foreach (object value in ObjectConvert.toList(item, new List<object>()))
            {
                inner.Add(ObjectConvert.toDouble(value));
            }
            result.Add(inner);
        }
        return result;
    }

    /// <summary>
    /// 以 [x, y] 存放的二维向量，取不到时为零向量
    /// </summary>
    public static Vector2 vector2ListValue<K, V>(this Dictionary<K, V> dict, K key)
    {
        List<float> values = floatListValue(dict, key);
        // Only the first two values are used: [1, 2, 3] gives (1, 2), and [3] or a missing key
        // gives Vector2.zero.
        if (values.Count < 2)
        {
            return Vector2.zero;
        }
        return new Vector2(values[0], values[1]);
    }

    /// <summary>
    /// 以 {"id": count} 存放的整数字典
    /// </summary>
    public static Dictionary<int, int> intDictValue<K, V>(this Dictionary<K, V> dict, K key)
    {
        Dictionary<int, int> result = new Dictionary<int, int>();
        Dictionary<string, object> values = dictionaryValue(dict, key);
        if (values == null)
        {
            return result;
        }
        foreach (KeyValuePair<string, object> kv in values)
        {
            // Keys are converted to int; two keys that convert to the same int overwrite each
            // other, and the last one wins.
            result[ObjectConvert.toInt(kv.Key)] = ObjectConvert.toInt(kv.Value);
        }
        return result;
    }

    /// <summary>
    /// 配置对象列表：列表中每个字典初始化一个对象
    /// </summary>
    public static List<T> objectListValue<T>(this Dictionary<string, object> dict, string key) where T : NSObject, new()
    {
        List<T> result = new List<T>();
        foreach (object item in itemsOf(dict, key))
        {
            // Every element produces an object, whatever toDictionary returns for it.
            T config = new T();
            config.initialize(ObjectConvert.toDictionary(item));
            result.Add(config);
        }
        return result;
    }

    /// <summary>
    /// 二维配置对象列表
    /// </summary>
    public static List<List<T>> objectListListValue<T>(this Dictionary<string, object> dict, string key) where T : NSObject, new()
    {
        List<List<T>> result = new List<List<T>>();
        foreach (object item in itemsOf(dict, key))
        {
            List<T> inner = new List<T>();
            foreach (object value in ObjectConvert.toList(item, new List<object>()))
            {
                T config = new T();
                config.initialize(ObjectConvert.toDictionary(value));
                inner.Add(config);
            }
            result.Add(inner);
        }
        return result;
    }

    /// <summary>
    /// 以列表存放的配置对象，按对象 id 建字典
    /// </summary>
    public static Dictionary<int, T> objectDictValueByList<T>(this Dictionary<string, object> dict, string key) where T : NSConfigObject, new()
    {
        Dictionary<int, T> result = new Dictionary<int, T>();
        foreach (T config in objectListValue<T>(dict, key))
        {
            // Entries with duplicate ids overwrite each other, so the dictionary can be smaller
            // than the list.
            result[config.id] = config;
        }
        return result;
    }

    /// <summary>
    /// 以 {"id": {...}} 存放的配置对象，键即 id
    /// </summary>
    public static Dictionary<int, T> objectDictValueByDict<T>(this Dictionary<string, object> dict, string key) where T : NSConfigObject, new()
    {
        Dictionary<int, T> result = new Dictionary<int, T>();
        Dictionary<string, object> values = dictionaryValue(dict, key);
        if (values == null)
        {
            return result;
        }
        foreach (KeyValuePair<string, object> kv in values)
        {
            T config = new T();
            // The key-taking initialize sets the id from the key, and the result is keyed by the
            // same converted key.
            config.initialize(kv.Key, ObjectConvert.toDictionary(kv.Value));
            result[ObjectConvert.toInt(kv.Key)] = config;
        }
        return result;
    }

    /// <summary>
    /// 把 from 的条目加入（覆盖）到 to
    /// </summary>
    public static void addEntriesFromDictionary<K, V>(this Dictionary<K, V> to, Dictionary<K, V> from)
    {
        // A null on either side makes this a no-op.
        if (to == null || from == null)
        {
            return;
        }
        foreach (KeyValuePair<K, V> kv in from)
        {
            // Existing keys in to are overwritten by values from from.
            to[kv.Key] = kv.Value;
        }
    }

    public static bool isEmpty<K, V>(this Dictionary<K, V> dict)
    {
        return dict == null || dict.Count == 0;
    }

    public static Dictionary<K, V> copy<K, V>(this Dictionary<K, V> dict)
    {
        // A shallow copy: the new dictionary shares the same value objects.
        return dict == null ? null : new Dictionary<K, V>(dict);
    }

    public static V[] getValues<K, V>(this Dictionary<K, V> dict)
    {
        return getValuesList(dict).ToArray();
    }

    public static List<V> getValuesList<K, V>(this Dictionary<K, V> dict)
    {
        // A null dictionary gives an empty list, never null.
        return dict == null ? new List<V>() : new List<V>(dict.Values);
    }

    public static List<K> getKeysList<K, V>(this Dictionary<K, V> dict)
    {
        return dict == null ? new List<K>() : new List<K>(dict.Keys);
    }

    private static bool tryGetValue<K, V>(Dictionary<K, V> dict, K key, out V value)
    {
        value = default(V);
        // A stored null counts as missing; for value-type V this test is always true once the key
        // is found.
        return dict != null && key != null && dict.TryGetValue(key, out value) && value != null;
    }

    private static List<object> itemsOf<K, V>(Dictionary<K, V> dict, K key)
    {
        // The empty default is why every list getter returns an empty list instead of null.
        return listValue(dict, key, new List<object>());
    }
}
