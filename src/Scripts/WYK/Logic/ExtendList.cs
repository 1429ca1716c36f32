using System.Collections.Generic;

/// <summary>
/// 可在遍历中修改的列表: ToArray 返回当前元素的快照, 遍历快照时可以安全地增删元素
/// </summary>
public class ExtendList<T> : List<T>
{
    public new T[] ToArray
    {
        get { return base.ToArray(); }
    }
}
