/*
 * Holds one level and the reward id granted at that level for a shop product.
 */
using FairyGUI;
using UnityEngine.Purchasing;

public class ShopLevelRewardConfig
{
    public int Level { get; set; }
    public int RewardId { get; set; }
}
