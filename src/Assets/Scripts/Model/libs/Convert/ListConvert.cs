/*
 * Null- and range-tolerant list helpers: index reads that fall back to a default, element
 * conversion through ObjectConvert, copying, in-place shuffling, and uniform or weighted random
 * picks. Shuffling and picking draw from IntConvert.random, the generator the float and int
 * helpers also use.
 */
using System.Collections.Generic;

/// <summary>
/// 列表取值、复制与随机选取
/// </summary>
public static class ListConvert
{
    /// <summary>
    /// 取下标处的元素，越界时返回默认值
    /// </summary>
    public static T objectValue<T>(this List<T> list, int index, T defaultValue = default(T))
    {
        // A null list counts as a miss, the same as an out-of-range index.
        if (list == null || index < 0 || index >= list.Count)
        {
            return defaultValue;
        }
        return list[index];
    }

    public static T listObjectValue<T>(this List<T> list, int index)
    {
        return objectValue(list, index);
    }

    public static string stringValue<T>(this List<T> list, int index, string defaultValue = null)
    {
        // The element is read with default(T) on a miss, and ObjectConvert.toString then applies
        // defaultValue, so an out-of-range index and a null element both yield defaultValue.
        return ObjectConvert.toString(objectValue(list, index), defaultValue);
    }

    public static Dictionary<string, object> dictionaryValue<T>(this List<T> list, int index = 0, Dictionary<string, object> defaultValue = null)
    {
        return ObjectConvert.toDictionary(objectValue(list, index), defaultValue);
    }

    /// <summary>
    /// Shallow copy: the new list holds the same element references.
    /// </summary>
    public static List<T> copy<T>(IEnumerable<T> list)
    {
        return list == null ? null : new List<T>(list);
    }

    /// <summary>
    /// 原地打乱
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        // Fisher–Yates: position i swaps with a random j in [0, i], so j may equal i; lists of 0
        // or 1 elements are left unchanged.
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = IntConvert.random.Next(i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    /// <summary>
    /// 随机取一个，remove 为真时从列表中移除；空列表返回默认值
    /// </summary>
    public static T getRandomOne<T>(this List<T> list, bool remove = false)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }
        // Count is positive here, so the index falls in [0, Count).
        int index = IntConvert.toCCRandomIndex(list.Count);
        T item = list[index];
        if (remove)
        {
            list.RemoveAt(index);
        }
        return item;
    }

    public static T getRandomOneByRemove<T>(this List<T> list)
    {
        return getRandomOne(list, true);
    }

    /// <summary>
    /// 按 weight 随机取一个，remove 为真时从列表中移除；权重和为 0 时等概率
    /// </summary>
    public static T getRandomOneByWeight<T>(this List<T> list, bool remove = false) where T : NSWeightObject
    {
        if (list == null || list.Count == 0)
        {
            return null;
        }
        double total = 0;
        foreach (T item in list)
        {
            total += item.weight;
        }
        // When the total is zero or negative the weights are ignored and the pick is uniform.
        if (total <= 0)
        {
            return getRandomOne(list, remove);
        }
        // Example: weights 1 and 3 give total 4; a point of 2.5 minus 1 leaves 1.5, minus 3 gives
        // -1.5, so index 1 is chosen. The first element wins only for a point in [0, 1).
        double point = IntConvert.random.NextDouble() * total;
        // The last element is the fallback for a point that never drops below zero, for example
        // through floating-point rounding.
        int index = list.Count - 1;
        for (int i = 0; i < list.Count; i++)
        {
            point -= list[i].weight;
            if (point < 0)
            {
                index = i;
                break;
            }
        }
        T result = list[index];
        if (remove)
        {
            list.RemoveAt(index);
        }
        return result;
    }

    public static T getRandomOneByWeightRemove<T>(this List<T> list) where T : NSWeightObject
    {
        return getRandomOneByWeight(list, true);
    }
}
