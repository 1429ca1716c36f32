/*
 * Reads one weighted growth candidate: the base class reads its fields first, then extra, with 0
 * given as the default.
 */
using System.Collections.Generic;

/// <summary>
/// 配饰书本加成的每级成长(按权重随机)
/// </summary>
public class AccEffectAdditionConfig : NSWeightObject
{
    public double extra { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        extra = DictionaryConvert.doubleValue(parameters, "extra", 0);
    }
}
