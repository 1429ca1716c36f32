/*
 * Reads one mission drop table from a config dictionary and rolls it into a reward.
 * getRewardConfig may add one weapon chip entry and decide whether an ads option is offered. The
 * DropRewardConfig result is created once in initialize and refilled on each roll, so every call
 * returns the same instance.
 */
using System.Collections.Generic;

public class MissionDropConfig : NSConfigObject
{
    public float probability{get; private set;}
    public List<int> chip{get; private set;}
    public List<int> count{get; private set;}
    public float adsProbability{get; private set;}
    public float adsRate{get; private set;}
    public DropRewardConfig reward{get; private set;}

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.id = parameters.intValue("id");
        // A missing probability defaults to 1.0; in the ads block, probability defaults to 1.0 and
        // rate to 0.0.
        this.probability = parameters.floatValue("probability", 1.0f);
        this.chip = parameters.intListValue("chip");
        this.count = parameters.intListValue("count");
        Dictionary<string, object> ads = parameters.dictionaryValue("ads", null);
        this.adsProbability = ads.floatValue("probability", 1.0f);
        this.adsRate = ads.floatValue("rate", 0.0f);

        this.reward = new DropRewardConfig();
        this.reward.adsRate = this.adsRate;
    }

    //根据配置数据，开箱生成具体奖励
    public DropRewardConfig getRewardConfig() {
        // The previous roll is cleared first because the same object is reused.
        this.reward.rewards.Clear();
        this.reward.canWatchAds = false;
        if (FloatConvert.toCCRandom01(1.0f) <= this.probability) {
            // Chip and count are picked independently. For example, chip [3, 7] and count [1, 2]
            // could give key "weaponChip7" with count 1.
            int chipSN = this.chip[IntConvert.toCCRandomIndex(this.chip.Count)];
            int chipNum = this.count[IntConvert.toCCRandomIndex(this.count.Count)];
            this.reward.rewards.Add(new ObjectKeyCount("weaponChip" + chipSN, chipNum));
            // The ads roll happens only when a chip is dropped, so with no drop canWatchAds stays
            // false.
            this.reward.canWatchAds = FloatConvert.toCCRandom01(1.0f) <= this.adsProbability;
        }
        return this.reward;
    }
}

public class DropRewardConfig
{
    public List<ObjectKeyCount> rewards;
    public float adsRate;
    public bool canWatchAds;
    /// <summary>
    /// Defaults before any config: no rewards, adsRate 1.0 and ads off. MissionDropConfig
    /// overwrites adsRate with its own value.
    /// </summary>
    public DropRewardConfig() {
        this.rewards = new List<ObjectKeyCount>();
        this.adsRate = 1.0f;
        this.canWatchAds = false;
    }
}
