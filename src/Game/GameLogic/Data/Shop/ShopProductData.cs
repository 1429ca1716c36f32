/*
 * Holds the current count for one shop product alongside its config. The data is loaded either
 * from saved parameters or fresh from the config, and it is written back out as a dictionary.
 */
using System.Collections.Generic;

/// <summary>
/// 商店物品数据
/// </summary>
public class ShopProductData
{
    /// <summary>
    /// 当前物品
    /// </summary>
    public int currentCount;

    /// <summary>
    /// 处理之后的数据
    /// </summary>
    private Dictionary<string, object> cacheData;

    /// <summary>
    /// 配置表的ID
    /// </summary>
    public int productId { get; private set; }

    /// <summary>
    /// 物品的配置
    /// </summary>
    public ShopProductConfig config{
        get;
        private set;
    }

    /// <summary>
    /// 重载数据
    /// </summary>
    public void reloadDataByData(Dictionary<string, object> parameters, Dictionary<int, ShopProductConfig> shopProductConfigs)
    {
        productId = DictionaryConvert.intValue(parameters, "productId");
        currentCount = DictionaryConvert.intValue(parameters, "currentCount");
        // Throws KeyNotFoundException when the saved productId has no matching config.
        config = shopProductConfigs[productId];
        updateValue();
    }

    /// <summary>
    /// 通过配置初始化
    /// </summary>
    public void reloadDataByConfig(ShopProductConfig shopProductConfig)
    {
        productId = shopProductConfig.ProductId;
        config = shopProductConfig;
        currentCount = 0;
        updateValue();
    }

    /// <summary>
    /// 更新数值
    /// </summary>
    private void updateValue()
    {
        // The cache exists only after a reload, so toDictionary must not be called before one of
        // the reload methods.
        cacheData = new Dictionary<string, object>();

    }

    /// <summary>
    /// 检测商店是否达到次数上线
    /// </summary>
    public bool checkReachLimit()
    {
        // A LimitCount of zero or less returns false. With LimitCount 3, counts 0 to 2 return true
        // and 3 returns false.
        if (config.LimitCount <= 0) return false;
        return this.currentCount < config.LimitCount;
    }

    /// <summary>
    /// Writes into and returns the same cached dictionary each time, so callers share one instance
    /// until the next reload.
    /// </summary>
    public Dictionary<string, object> toDictionary()
    {
        cacheData["productId"] = productId;
        cacheData["currentCount"] = currentCount;
        return cacheData;
    }
}
