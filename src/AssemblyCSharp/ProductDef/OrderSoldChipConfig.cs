/*
 * Reads the tuning for chip-selling order pools from a parameter dictionary. OrderSoldRateConfig
 * holds one count threshold with a multiplier. OrderSoldChipConfig holds the chapter range, how
 * many chapters to pick, refresh timing, per-slot weight tables, extra-rate tables and a list of
 * those thresholds. getUpRate walks that list in order and returns the multiplier of the first
 * entry whose count exceeds the given count, or 1 when none does.
 */
using System.Collections.Generic;

public class OrderSoldRateConfig : NSConfigObject
{
    public int count { get; private set; }
    public float rate { get; private set; }

    public override void initialize (Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        // A missing count defaults to int.MaxValue, so such an entry matches any count below
        // int.MaxValue in getUpRate.
        count = DictionaryConvert.intValue(parameters, "count", int.MaxValue);
        rate = DictionaryConvert.floatValue(parameters, "rate");
    }
}

public class OrderSoldChipConfig : NSConfigObject
{
    public int chapterRefreshTime { get; private set; }

    public List<int> chapter { get; private set; }

    public int chpaterOffset { get; private set; }
    public int chapterCount { get; private set; }

    public List<OrderSoldRateConfig> upRate { get; private set; }

    public int extraRateInterval { get; private set; }
    public List<List<OrderWeightConfig>> rate { get; private set; }
    public List<List<double>> firstExtraRate { get; private set; }
    public List<List<double>> extraRate { get; private set; }

    /// <summary>
    /// Both accessors index chapter directly as [min, max], so the config must supply at least two
    /// values.
    /// </summary>
    public int minChapter { get { return chapter[0]; } }
    public int maxChapter { get { return chapter[1]; } }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        chapterRefreshTime = DictionaryConvert.intValue(parameters, "chapterRefreshTime");
        chapter = DictionaryConvert.intListValue(parameters, "chapter");
        chpaterOffset = DictionaryConvert.intValue(parameters, "chpaterOffset");
        chapterCount = DictionaryConvert.intValue(parameters, "chapterCount");

        upRate = DictionaryConvert.objectListValue<OrderSoldRateConfig>(parameters, "upRate");
        rate = DictionaryConvert.objectListListValue<OrderWeightConfig>(parameters, "rate");

        extraRateInterval = DictionaryConvert.intValue(parameters, "extraRateInterval");
        firstExtraRate = DictionaryConvert.doubleListListValue(parameters, "firstExtraRate");
        extraRate = DictionaryConvert.doubleListListValue(parameters, "extraRate");
    }

    /// <summary>
    /// The first match wins, so upRate only gives stepped rates when sorted by ascending count.
    /// With {count 5, rate 1.2} then {count 10, rate 1.5}, a count of 7 skips the first and returns
    /// 1.5, and a count of 12 returns 1.
    /// </summary>
    public float getUpRate(int count)
    {
        float rate = 1;
        foreach(OrderSoldRateConfig orderSoldRateConfig in upRate)
        {
            if(orderSoldRateConfig.count > count)
            {
                rate = orderSoldRateConfig.rate;
                break;
            }
        }

        return rate;
    }
}
