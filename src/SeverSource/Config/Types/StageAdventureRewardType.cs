/// <summary>
/// String values that rewardType is compared against in the reward flags and in reloadRandomReward.
/// They must match the text in the config data, and the gold and chip values also begin the keys of
/// rolled rewards.
/// </summary>
public class StageAdventureRewardType
{
    public const string RewardId        = "rewardId";
    public const string Weapon          = "weapon";
    public const string Skill           = "skill";
    public const string Book            = "book";
    public const string Buff            = "buff";
    public const string ResourceGold    = "resourceGold";
    public const string WeaponChip      = "weaponChip";
    public const string IncreaseHealth  = "increaseHealth";
    public const string IncreaseAttack  = "increaseAttack";
    public const string DecreaseHealth  = "decreaseHealth";
    public const string DecreaseAttack  = "decreaseAttack";
    public const string DecreaseGold    = "decreaseGold";
}
