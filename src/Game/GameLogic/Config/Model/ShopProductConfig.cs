/*
 * Builds a recharge product's settings from a raw string-keyed dictionary and answers reward and
 * cost questions about it. ReloadConfig must run first. It copies each field out of the dictionary
 * and rebuilds the level-to-reward table, which the derived properties then read. The cost and
 * reward lookups go to shared config handler singletons, and LevelRewardId also reads the current
 * player's level from user data.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;

/// <summary>
/// 充值商品配置类
/// </summary>
public class ShopProductConfig
{

    /// <summary>
    ///  商店物品的配置信息
    /// </summary>
    public Dictionary<string, object> Config
    {
        get;
        private set;
    }

    /// <summary>
    /// 充值商品ID
    /// </summary>
    public int ProductId
    {
        get;
        private set;
    }

    /// <summary>
    /// 类型
    /// </summary>
    public string Type
    {
        get;
        private set;
    }

    /// <summary>
    /// 显示的顺序
    /// </summary>
    public int Order
    {
        get;
        private set;
    }

    /// <summary>
    /// 是否显示在商品列表中
    /// </summary>
    public bool Visible
    {
        get;
        private set;
    } = false;

    /// <summary>
    /// 消耗ID
    /// </summary>
    public int CostId
    {
        get;
        private set;
    }

    /// <summary>
    /// 奖励ID
    /// </summary>
    public int RewardId
    {
        get;
        private set;
    }

    /// <summary>
    /// 标题
    /// </summary>
    public string Title
    {
        get;
        private set;
    }

    /// <summary>
    /// 描述
    /// </summary>
    public string Desc
    {
        get;
        private set;
    }

    /// <summary>
    /// 商品价格 单位:美元
    /// </summary>
    public float Price
    {
        get;
        private set;
    }

    /// <summary>
    /// 商品图片地址
    /// </summary>
    public string Url
    {
        get;
        private set;
    }

    /// <summary>
    /// 商品类型 IAP相关 Unity提供
    /// </summary>
    public ProductType ProductType
    {
        get;
        private set;
    }

    /// <summary>
    /// 商品标识
    /// </summary>
    public string ProductIdentifier
    {
        get;
        private set;
    }

    /// <summary>
    /// 商品加成
    /// </summary>
    public float Bonus
    {
        get;
        private set;
    }
    public bool IsHot
    {
        get;
        private set;
    }
    public int LimitCount
    {
        get;
        private set;
    }

    /// <summary>
    /// 商品等级奖励
    /// </summary>
    public Dictionary<int, ShopLevelRewardConfig> LevelRewards
    {
        get;
        private set;
    }

    /// <summary>
    /// 检测资源是否足够
    /// </summary>
    public ServerErrorCode CheckResourceEnough
    {
        get
        {
            // Computed on every read, so the result reflects the current resources rather than a
            // cached value.
            return ConfigHandler<ObjectDataHandler>.Instance.CheckEnough(CostId);
        }
    }

    /// <summary>
    /// 获取等级奖励ID
    /// </summary>
    public int LevelRewardId
    {
        get
        {
            // A fixed RewardId takes priority, and the per-level table is used only when RewardId
            // is 0.
            if (RewardId != 0)
            {
                return RewardId;
            }
            // Only an exact level match counts. With a table of {5: 301}, level 5 gives 301, while
            // level 6 falls through and returns 0.
            ShopLevelRewardConfig levelRewardConfig = GetLevelReward(DataHandler<UserDataHandler>.Instance.GameUserData.userLevel);
            if (ObjectConvert.isNull(levelRewardConfig))
            {
                return 0;
            }
            return levelRewardConfig.RewardId;
        }
    }

    /// <summary>
    /// 获取奖励ID中的第一个物体
    /// </summary>
    public ObjectKeyCount RewardKeyCount
    {
        get
        {
            // Uses RewardId directly, not LevelRewardId, so a product that has only level rewards
            // passes 0 here.
            return ConfigHandler<RewardDataHandler>.Instance.GetFirstReward(RewardId);
        }
    }

    /// <summary>
    /// 获取消费ID中的第一个物体
    /// </summary>
    public ObjectKeyCount CostKeyCount
    {
        get
        {
            return ConfigHandler<CostDataHandler>.Instance.GetFirstCost(CostId);
        }
    }

    /// <summary>
    /// 通过等级获取奖励
    /// </summary>
    public ShopLevelRewardConfig GetLevelReward(int level)
    {
        // Returns null when the level has no entry, which LevelRewardId treats as no reward.
        return DictionaryConvert.objectValue(LevelRewards, level, (ShopLevelRewardConfig)null);
    }

    /// <summary>
    /// 重载配置
    /// </summary>
    public void ReloadConfig(Dictionary<string, object> config)
    {
        // The raw dictionary is kept as it is in Config, and every property below is re-read from
        // it, so calling this again fully replaces the earlier values.
        Config = config;
        ProductId = DictionaryConvert.intValue(Config, "productId");
        Type = DictionaryConvert.stringValue(Config, "type");
        Order = DictionaryConvert.intValue(Config, "order");
        Visible = DictionaryConvert.boolValue(Config, "visible");
        CostId = DictionaryConvert.intValue(Config, "costId");
        RewardId = DictionaryConvert.intValue(Config, "rewardId");
        Title = DictionaryConvert.stringValue(Config, "title");
        Desc = DictionaryConvert.stringValue(Config, "desc");
        Price = DictionaryConvert.floatValue(Config, "price");
        Url = DictionaryConvert.stringValue(Config, "url");
        Bonus = DictionaryConvert.floatValue(Config, "bonus");
        IsHot = DictionaryConvert.boolValue(Config, "isHot");
        LimitCount = DictionaryConvert.intValue(Config, "limitCount");
        ProductIdentifier = DictionaryConvert.stringValue(Config, "productIdentifier");
        // The stored integer is cast straight to Unity's ProductType enum, so the config must use
        // that enum's numeric values.
        ProductType = (ProductType)DictionaryConvert.intValue(Config, "productType");
        // A fresh table is created on each reload so entries from a previous config don't linger.
        // It stays empty when levelRewards is absent or empty.
        LevelRewards = new Dictionary<int, ShopLevelRewardConfig>();
        Dictionary<string, object> levelRewards = DictionaryConvert.dictionaryValue(Config, "levelRewards", null);
        if (!DictionaryConvert.isEmpty(levelRewards))
        {
            foreach (var item in levelRewards)
            {
                ShopLevelRewardConfig shopLevelRewardConfig = new ShopLevelRewardConfig();
                // Keys are level numbers stored as strings and values are reward ids, so an entry
                // "3": 120 becomes level 3 with reward 120. Add throws if two keys convert to the
                // same level.
                shopLevelRewardConfig.Level = ObjectConvert.toInt(item.Key);
                shopLevelRewardConfig.RewardId = ObjectConvert.toInt(item.Value);
                LevelRewards.Add(shopLevelRewardConfig.Level, shopLevelRewardConfig);
            }
        }
    }
}
