/*
 * Creates an object from a type name by reflection. It returns null when the name is empty, cannot
 * be resolved, or does not produce a T.
 */
using System;

/// <summary>
/// 按类名创建配置对象
/// </summary>
public sealed class DataUtils : SingletonData<DataUtils>
{
    /// <summary>
    /// 创建名为 className 的类的对象，类不存在时返回 null
    /// </summary>
    public T getObject<T>(string className) where T : class
    {
        if (string.IsNullOrEmpty(className))
        {
            return null;
        }
        // Type.GetType needs an assembly-qualified name unless the type is in the calling assembly
        // or in mscorlib.
        Type type = Type.GetType(className);
        if (type == null)
        {
            return null;
        }
        // Activator requires a public parameterless constructor and throws if there is none.
        return Activator.CreateInstance(type) as T;
    }
}
