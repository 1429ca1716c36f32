/*
 * Holds one accessory's rolled book bonus: its book id and a UnitBaseConfig read from the same
 * dictionary; config must be set before getEffect reads its range.
 */
using System.Collections.Generic;

/// <summary>
/// 配饰实例的书本加成：书本id、随机的基础比例和成长
/// </summary>
public class AccInstanceBookConfig : NSObject
{
    public int bookId { get; private set; }

    /// <summary>
    /// base: 基础值在范围内的比例, extra: 每级成长
    /// </summary>
    public UnitBaseConfig effect { get; private set; }

    /// <summary>
    /// 书本加成配置
    /// </summary>
    public AccEffectBookSeqConfig config { get; set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        bookId = DictionaryConvert.intValue(parameters, "bookId", 0);
        effect = new UnitBaseConfig(parameters, UnitCalculate.EffectAddMultiply);
    }

    public double getEffect(int level)
    {
        // The base sits at the fraction effect.baseValue of the range, and the loop adds
        // (i-1)*extra for i up to level. Example: fraction 0.5, range 10 to 20, extra 2, level 3
        // gives 15+0+2+4 = 21.
        double value = effect.baseValue * (config.baseMax - config.baseMin) + config.baseMin;

        double extra = effect.firstExtraValue;
        for (int i = 1; i < level + 1; i++)
        {
            value = value + (i - 1) * extra;
        }

        return value;
    }
}
