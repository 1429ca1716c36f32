/*
 * Adds an integer weight, read from "weight" and 0 when missing, on top of the config id.
 */
using System.Collections.Generic;

/// <summary>
/// 带权重的配置对象，按权重随机时读取weight
/// </summary>
public class NSWeightObject : NSConfigObject
{
    /// <summary>
    /// 权重
    /// </summary>
    public int weight { get; protected set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        weight = DictionaryConvert.intValue(parameters, "weight");
    }
}
