/*
 * Reads how many books to roll and the ordered candidate list, then indexes those same candidate
 * objects by id in seq.
 */
using System.Collections.Generic;

/// <summary>
/// 配饰书本加成配置：随机几本、候选序列
/// </summary>
public class AccEffectBookConfig : NSObject
{
    public int count { get; private set; }

    public List<AccEffectBookSeqConfig> sequence { get; private set; }

    /// <summary>
    /// 以书本id查找
    /// </summary>
    public Dictionary<int, AccEffectBookSeqConfig> seq { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        count = DictionaryConvert.intValue(parameters, "count", 0);
        sequence = DictionaryConvert.objectListValue<AccEffectBookSeqConfig>(parameters, "sequence");
        seq = new Dictionary<int, AccEffectBookSeqConfig>();
        foreach (AccEffectBookSeqConfig item in sequence)
        {
            // Indexer assignment: a repeated id keeps the later entry in seq, while sequence keeps
            // both.
            seq[item.id] = item;
        }
    }
}
