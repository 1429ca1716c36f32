/*
 * Reads one weighted property candidate: after the base class's own fields, an equipment type, a
 * min and max base value and a per-level extra, with 0 given as each default.
 */
using System.Collections.Generic;

/// <summary>
/// 配饰属性效果：装备类型(按权重随机)、基础值范围、每级成长
/// </summary>
public class AccEffectPropertyConfig : NSWeightObject
{
    public int equipType { get; private set; }

    public double baseMin { get; private set; }

    public double baseMax { get; private set; }

    public double extra { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        equipType = DictionaryConvert.intValue(parameters, "equipType", 0);
        baseMin = DictionaryConvert.doubleValue(parameters, "baseMin", 0);
        baseMax = DictionaryConvert.doubleValue(parameters, "baseMax", 0);
        extra = DictionaryConvert.doubleValue(parameters, "extra", 0);
    }
}
