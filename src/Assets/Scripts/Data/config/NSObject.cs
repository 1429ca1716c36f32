using System.Collections.Generic;

/// <summary>
/// 配置对象基类：由字典(json)初始化
/// </summary>
public class NSObject
{
    /// <summary>
    /// 通过配置初始化，子类读取自己的字段
    /// </summary>
    public virtual void initialize(Dictionary<string, object> parameters)
    {
    }
}
