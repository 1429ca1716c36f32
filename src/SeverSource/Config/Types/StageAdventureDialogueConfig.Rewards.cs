/*
 * Adds reward lookups and dice-bet text to the dialogue message. The reward list is fetched by
 * RewardId from the reward data handler's config root, cached, and read by the three flags.
 * reloadBetContent keeps the first Title and Desc as format templates. It rolls three dice whose
 * total falls in a range picked by comparing the bet with Right, then rebuilds Title and Desc from
 * those templates.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using Google.Protobuf.Collections;
using UnityEngine;
using pb = global::Google.Protobuf;

public sealed partial class StageAdventureDialogueConfig : pb::IMessage<StageAdventureDialogueConfig> 
{
    private List<StageAdventureRewardConfig> _rewardList;

    public string originDesc { get; private set; }

    public string originTitle { get; private set; }

    public bool hadReward => rewardList.Count > 0;

    /// <summary>
    /// True only when every reward has one of the five listed types; an empty list also gives true,
    /// because the loop never reaches the false branch.
    /// </summary>
    public bool canAdsReward
    { 
        get
        {
           foreach (var rewardConfig in rewardList)
           {
                if (rewardConfig.rewardType != StageAdventureRewardType.RewardId && 
                    rewardConfig.rewardType != StageAdventureRewardType.ResourceGold && 
                    rewardConfig.rewardType != StageAdventureRewardType.IncreaseHealth &&
                    rewardConfig.rewardType != StageAdventureRewardType.DecreaseHealth &&
                    rewardConfig.rewardType != StageAdventureRewardType.DecreaseAttack
                    )
                {
                    return false;
                }
           }
           return true;
        }
    }


    /// <summary>
    /// Same rule as canAdsReward, with its own set of four allowed types.
    /// </summary>
    public bool canDoubleReward
    {
        get
        {
            foreach (var rewardConfig in rewardList)
            {
                if (rewardConfig.rewardType != StageAdventureRewardType.RewardId && 
                    rewardConfig.rewardType != StageAdventureRewardType.ResourceGold &&
                    rewardConfig.rewardType != StageAdventureRewardType.IncreaseAttack && 
                    rewardConfig.rewardType != StageAdventureRewardType.IncreaseHealth)
                {
                    return false;
                }
            }

            return true;
        }
    }
    
    public List<StageAdventureRewardConfig> rewardList
    {
        get
        {
            if (_rewardList != null)
            {
                return _rewardList;
            }

            // A missing entry falls back to an empty list, which is cached too, so the lookup runs
            // once and a later change to RewardId does not refresh the list.
            _rewardList = DictionaryConvert.objectValue(DataHandler<StageAdventureRewardDataHandler>.Instance.configRoot, RewardId, (List<StageAdventureRewardConfig>)null);
            if (_rewardList == null)
            {
                _rewardList = new List<StageAdventureRewardConfig>();
            }

            return _rewardList;
        }
    }

    public List<int> diceValues { get; private set; }

    public void reloadBetContent(bool big)
    {
        // Saved only on the first call, so later calls format from the raw template and not from
        // an already formatted title.
        if (originTitle == null)
        {
            originTitle = Title;
        }

        if (originDesc == null)
        {
            originDesc = Desc;
        }

        if (diceValues == null)
        {
            diceValues = new List<int>();
        }

        var count = 3;
        diceValues.Clear();
        // When big equals Right the total must be 11 to 18, otherwise 3 to 10.
        var maxSum = big == Right ? 18 : 10;
        var minSum = big == Right ? 11 : 3;
        for (var i = 0; i < count; i++)
        {
            // Each die is raised so the remaining dice, at most 6 each, can still reach minSum,
            // and lowered so they, at least 1 each, stay within maxSum. With 11 to 18, a first
            // roll of 2 passes and leaves 9 to 16. A second roll of 1 is raised to 3, leaving 6 to
            // 13. The last die is then at least 6, so the total is 11.
            var diceValue = Mathf.Min(Mathf.Max(minSum - (count - i - 1) * 6, IntConvert.toCCRandomIndex(6) + 1), maxSum - (count - i - 1));
            diceValues.Add(diceValue);

            minSum -= diceValue;
            maxSum -= diceValue;
        }
        
        var bigString = big ? Common.LocalizedStringForKey("大", true) : Common.LocalizedStringForKey("小", true);
        Title = string.Format(originTitle, bigString);

        var str = string.Join("、", diceValues.ToArray());
        Desc = string.Format(originDesc, str);
    }
}
