/*
 * Copies a protobuf repeated field into a new List, giving an empty list rather than null for a
 * null field.
 */
using System.Collections.Generic;
using Google.Protobuf.Collections;

/// <summary>
/// protobuf 列表转换
/// </summary>
public static class RepeatedFieldConvert
{
    public static List<T> toList<T>(this RepeatedField<T> field)
    {
        return field == null ? new List<T>() : new List<T>(field.Clone());
    }
}
