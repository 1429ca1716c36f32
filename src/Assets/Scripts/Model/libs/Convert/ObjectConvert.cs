using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 任意对象的转换：json 解析出的数值可能是 long / double / string，统一在这里转换
/// </summary>
public static class ObjectConvert
{
    /// <summary>
    /// 转成整数，小数截断，无法转换时返回默认值
    /// </summary>
    public static int toInt(this object value, int defaultValue = 0)
    {
        if (value == null)
        {
            return defaultValue;
        }
        // An int is unboxed directly and skips the round trip through double.
        if (value is int)
        {
            return (int)value;
        }
        double result;
        if (tryToDouble(value, out result))
        {
            // The cast truncates toward zero: 3.9 gives 3, -3.9 gives -3, and the string "7.5"
            // gives 7.
            return (int)result;
        }
        return defaultValue;
    }

    /// <summary>
    /// 转成双精度数，无法转换时返回默认值
    /// </summary>
    public static double toDouble(this object value, double defaultValue = 0)
    {
        double result;
        if (tryToDouble(value, out result))
        {
            return result;
        }
        return defaultValue;
    }

    /// <summary>
    /// 转成单精度数，无法转换时返回默认值
    /// </summary>
    public static float toFloat(this object value, float defaultValue = 0f)
    {
        double result;
        if (tryToDouble(value, out result))
        {
            // Narrowing to float can lose precision, e.g. 16777217 becomes 16777216.
            return (float)result;
        }
        return defaultValue;
    }

    /// <summary>
    /// 转成布尔值：数值非 0 为真，字符串 "true"/"false" 或数值
    /// </summary>
    public static bool toBool(this object value, bool defaultValue = false)
    {
        if (value == null)
        {
            return defaultValue;
        }
        if (value is bool)
        {
            return (bool)value;
        }
        string text = value as string;
        bool boolResult;
        // bool.TryParse accepts "true" and "false" in any letter case and with surrounding
        // whitespace. Strings such as "1" fall through to the numeric test.
        if (text != null && bool.TryParse(text, out boolResult))
        {
            return boolResult;
        }
        double result;
        if (tryToDouble(value, out result))
        {
            // Any non-zero number is true, including NaN parsed from the string "NaN".
            return result != 0;
        }
        return defaultValue;
    }

    /// <summary>
    /// 转成字符串，数值按不区分区域的格式
    /// </summary>
    public static string toString(this object value, string defaultValue = null)
    {
        if (value == null)
        {
            return defaultValue;
        }
        string text = value as string;
        if (text != null)
        {
            return text;
        }
        IFormattable formattable = value as IFormattable;
        if (formattable != null)
        {
            // Invariant formatting keeps the decimal separator a '.' whatever the device culture,
            // so 1.5 becomes "1.5", not "1,5".
            return formattable.ToString(null, CultureInfo.InvariantCulture);
        }
        return value.ToString();
    }

    /// <summary>
    /// 转成字典：本身是 Dictionary&lt;string, object&gt; 时返回原对象，其他字典复制一份
    /// </summary>
    public static Dictionary<string, object> toDictionary(this object value, Dictionary<string, object> defaultValue = null)
    {
        // A Dictionary<string, object> is returned as the same instance, so changes to the result
        // change the source.
        Dictionary<string, object> dict = value as Dictionary<string, object>;
        if (dict != null)
        {
            return dict;
        }
        IDictionary other = value as IDictionary;
        if (other == null)
        {
            return defaultValue;
        }
        dict = new Dictionary<string, object>();
        // Keys go through toString, so numeric keys become invariant strings; if two keys format
        // to the same string, the later entry overwrites the earlier one.
        foreach (DictionaryEntry entry in other)
        {
            dict[toString(entry.Key)] = entry.Value;
        }
        return dict;
    }

    /// <summary>
    /// 转成列表：本身是 List&lt;object&gt; 时返回原对象，其他集合复制一份
    /// </summary>
    public static List<object> toList(this object value, List<object> defaultValue = null)
    {
        List<object> list = value as List<object>;
        if (list != null)
        {
            return list;
        }
        // Strings and dictionaries are also IEnumerable but are rejected, so a string never
        // becomes a list of chars and a dictionary never becomes a list of entries.
        if (value == null || value is string || value is IDictionary)
        {
            return defaultValue;
        }
        IEnumerable enumerable = value as IEnumerable;
        if (enumerable == null)
        {
            return defaultValue;
        }
        // Any other sequence, such as int[] or List<string>, is copied item by item into a new
        // List<object>, boxing value types.
        list = new List<object>();
        foreach (object item in enumerable)
        {
            list.Add(item);
        }
        return list;
    }

    /// <summary>
    /// 是否为空：空引用、已销毁的 Unity 对象、空字符串
    /// </summary>
    public static bool isNull(this object value)
    {
        // The as-cast plus ReferenceEquals finds Unity objects even after they are destroyed, and
        // their overloaded == then reports a destroyed object as null.
        UnityEngine.Object unityObject = value as UnityEngine.Object;
        if (!ReferenceEquals(unityObject, null))
        {
            return unityObject == null;
        }
        string text = value as string;
        if (text != null)
        {
            return text.Length == 0;
        }
        // Other values, including 0 and empty collections, count as null only when the reference
        // itself is null.
        return value == null;
    }

    /// <summary>
    /// 数值显示：不超过上限时显示整数，超过时以 K/M/B/T 缩写并保留一位小数
    /// </summary>
    public static string toMPString(this object value, double limit = 99999)
    {
        // Values that can't be converted become 0 and print as "0".
        double number = toDouble(value);
        if (Math.Abs(number) <= limit)
        {
            // Truncation, not rounding: 1234.9 prints as "1234".
            return Math.Truncate(number).ToString("0", CultureInfo.InvariantCulture);
        }
        string[] units = { "K", "M", "B", "T" };
        double unit = 1000;
        int index = 0;
        // The unit steps up while the value reaches 1000 of the current unit, stopping at T.
        // Example: 2,345,678 exceeds the default limit, is at least 1e6 but below 1e9, so the unit
        // stops at 1,000,000 (M); Truncate(23.45678) / 10 gives 2.3, printed as "2.3M".
        while (index < units.Length - 1 && Math.Abs(number) >= unit * 1000)
        {
            unit *= 1000;
            index++;
        }
        // One decimal is kept by truncation, and "0.#" drops a trailing zero: 150000 gives "150K"
        // and 1,999,999 gives "1.9M".
        double shortNumber = Math.Truncate(number / unit * 10) / 10;
        return shortNumber.ToString("0.#", CultureInfo.InvariantCulture) + units[index];
    }

    /// <summary>
    /// 长数值显示：六位数以内显示整数，更大时缩写
    /// </summary>
    public static string toMPLString(this object value)
    {
        // Example: 500000 stays "500000" here but is "500K" under toMPString's default limit.
        return toMPString(value, 999999);
    }

    private static bool tryToDouble(object value, out double result)
    {
        result = 0;
        if (value == null)
        {
            return false;
        }
        string text = value as string;
        if (text != null)
        {
            // NumberStyles.Float with the invariant culture accepts "1.5", " 2 " and "-3e2" but
            // rejects "1,000" and "1,5".
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }
        if (value is bool)
        {
            result = (bool)value ? 1 : 0;
            return true;
        }
        IConvertible convertible = value as IConvertible;
        if (convertible == null || convertible is DateTime)
        {
            return false;
        }
        try
        {
            result = convertible.ToDouble(CultureInfo.InvariantCulture);
            return true;
        }
        catch (InvalidCastException)
        {
            return false;
        }
    }
}
