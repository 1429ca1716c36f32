/*
 * Reward entry built from a dictionary instead of protobuf. initialize reads each property by key,
 * and reloadRandomReward turns a gold or weapon-chip entry into a concrete key and count drawn
 * from its weighted options.
 */
using System.Collections.Generic;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

#pragma warning disable 1591, 0612, 3021
#region Messages
public class StageAdventureRewardConfig : NSConfigObject
{
    public string rewardType { get; private set; }

    public int rewardId { get; private set; }

    public int weaponId { get; private set; }

    public int weaponLevel { get; private set; }

    public int buffId { get; private set; }

    public bool weaponClaimed { get;private set; }
    
    public int bookId { get; private set; }
    
    public int bookLevel { get; private set; }

    public int triggerCount { get; private set; }

    public float value { get; private set; }

    public List<StageAdventureWeightConfig> reward { get; private set; }

    public List<int> ids { get; private set; }

    public ObjectKeyCount randomReward { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        rewardType = DictionaryConvert.stringValue(parameters, "rewardType");
        rewardId = DictionaryConvert.intValue(parameters, "rewardId");
        buffId = DictionaryConvert.intValue(parameters, "buffId");
        weaponId = DictionaryConvert.intValue(parameters, "weaponId");
        weaponLevel = DictionaryConvert.intValue(parameters, "weaponLevel");
        weaponClaimed = DictionaryConvert.boolValue(parameters, "weaponClaimed");
        bookId = DictionaryConvert.intValue(parameters, "bookId");
        // bookLevel is given 1 as its fallback when the key is absent; the other reads pass no
        // explicit fallback.
        bookLevel = DictionaryConvert.intValue(parameters, "bookLevel", 1);
        triggerCount = DictionaryConvert.intValue(parameters, "triggerCount");
        value = DictionaryConvert.floatValue(parameters, "value");
        reward = DictionaryConvert.objectListValue<StageAdventureWeightConfig>(parameters, "reward");
        // The list is read from the key "id", not "ids".
        ids = DictionaryConvert.intListValue(parameters, "id");
    }

    public void reloadRandomReward()
    {
        // Other reward types leave randomReward untouched, so it keeps whatever an earlier call
        // stored.
        if (rewardType == StageAdventureRewardType.ResourceGold ||
            rewardType == StageAdventureRewardType.WeaponChip)
        {
            var key = rewardType;
            var weightConfig = ListConvert.getRandomOneByWeight(reward);
            if (rewardType == StageAdventureRewardType.WeaponChip)
            {
                // The chip key is the type string followed by one id picked from ids; for example,
                // "weaponChip" plus 12 gives "weaponChip12".
                key += ListConvert.getRandomOne(ids);
            }
            // The count comes from the weighted option picked above; for gold the key is just the
            // type string.
            randomReward = new ObjectKeyCount(key, weightConfig.count);
        }
    }
}
#endregion
