using System.Collections.Generic;

/// <summary>
/// 单位堆栈: stack 保存回收待用的单位, count 为场上使用中的单位数
/// </summary>
public class UnitStackObject
{
    public List<Unit> stack { get; private set; }
    public int count { get; set; }

    public UnitStackObject(UnitStackConfig config)
    {
        stack = new List<Unit>();
        count = 0;
    }
}
