/*
 * Reads a public static property by name through reflection, searching base classes too, and
 * returns it as T or null.
 */
using System;
using System.Reflection;

/// <summary>
/// 类型反射
/// </summary>
public static class TypeConvert
{
    /// <summary>
    /// 取类型（含基类）上的公有静态属性值
    /// </summary>
    public static T getStaticProperty<T>(this Type type, string name) where T : class
    {
        if (type == null)
        {
            return null;
        }
        PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
        if (property == null)
        {
            return null;
        }
        // The as-cast means a value of another type gives null, the same as a missing property or
        // a null type.
        return property.GetValue(null) as T;
    }
}
