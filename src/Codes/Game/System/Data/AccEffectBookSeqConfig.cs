/*
 * Reads one book candidate: the base config fields first, then the base value range with 0
 * defaults, and its list of weighted growth candidates.
 */
using System.Collections.Generic;

/// <summary>
/// 配饰书本加成：书本id、基础值范围、成长候选
/// </summary>
public class AccEffectBookSeqConfig : NSConfigObject
{
    public double baseMin { get; private set; }

    public double baseMax { get; private set; }

    public List<AccEffectAdditionConfig> addition { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        baseMin = DictionaryConvert.doubleValue(parameters, "baseMin", 0);
        baseMax = DictionaryConvert.doubleValue(parameters, "baseMax", 0);
        addition = DictionaryConvert.objectListValue<AccEffectAdditionConfig>(parameters, "addition");
    }
}
