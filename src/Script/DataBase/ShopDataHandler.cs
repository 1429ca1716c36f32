/*
 * Holds the shop's product configs keyed by ProductId and one ShopProductData per product, and
 * relays purchase results. Config load parses each config entry. User data load merges saved
 * product entries with defaults built from configs for products never saved, then writes the
 * merged list back to the cache. Lookups select products by type, visibility and Order. A
 * PurchaseResult listener registered at init turns a successful response into a BuyProductResult
 * notification carrying the product's config.
 */
using System;
using System.Collections.Generic;
using GameHTTP;
using GameLib.NotificationCenter;

public class ShopProductType
{
    public const string gem             = "resourceGem";
    public const string gold            = "resourceGold";
    public const string energy          = "resourceEnergy";
}

public class ShopProductId
{
    public const int BuyGold            = 7;
    public const int BuyEnergy          = 8;
}

/// <summary>
/// Posted by the PurchaseResult listener below, with the response and the matching product config.
/// </summary>
public class ShopNotification
{
    public const string BuyProductResult= "BuyProductResult";
}

sealed class ShopDataHandler : DataHandler<ShopDataHandler>
{
    public const string WebSocketModuleShopProduct  = "Shop";
    public const string WebSocketActionBuyProduct   = "buyProduct";

    private Dictionary<int, ShopProductConfig>              shopProductConfigs;
    public Dictionary<int, ShopProductData>                 shopProductDatas;

    ~ShopDataHandler()
    {
        NotificationCenter.Default.RemoveRegister("PurchaseResult", this);
    }

    protected override void OnInit()
    {
        _configRelativeURL                  = "shop.json";
        _tableName                          = "shop";
        NotificationCenter.Default.Register("PurchaseResult", this, (msg) => {
            HTTPMessage response = msg.UserInfo as HTTPMessage;

            // Failed purchases are dropped here, so BuyProductResult is only posted for responses
            // without an error.
            if (response.ErrorCode != WebSocketError.NoError)
                return;

            // The product id travels in the request's userData. If it names no loaded config,
            // config is null and is posted as such.
            int productId = ObjectConvert.toInt((msg.Source as HTTPRequest).userData);

            ShopProductConfig config = GetConfigData(productId);
            NotificationCenter.Default.Post(ShopNotification.BuyProductResult, response, config);
        });

        shopProductConfigs = new Dictionary<int, ShopProductConfig>();
        shopProductDatas = new Dictionary<int, ShopProductData>();
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        shopProductConfigs.Clear();
        var dict = DictionaryConvert.dictionaryValue(_config, "config");
        foreach (var info in dict)
        {
            var spc = new ShopProductConfig();
            spc.ReloadConfig(ObjectConvert.toDictionary(info.Value));
            // Keyed by the ProductId inside each entry, not the entry's JSON key; two entries with
            // the same ProductId make Add throw.
            shopProductConfigs.Add(spc.ProductId, spc);
        }
    }                                                          

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        // Saved entries come first; a later entry with the same productId overwrites an earlier
        // one.
        List<object> products = DictionaryConvert.listValue(_userData, "data");
        if (products != null)
        {
            foreach (var item in products)
            {
                ShopProductData pdata = new ShopProductData();
                pdata.reloadDataByData(ObjectConvert.toDictionary(item), shopProductConfigs);
                shopProductDatas[pdata.productId] = pdata;
            }
        }

        // Every configured product without a saved entry gets default data from its config; saved
        // entries with no config are not removed.
        foreach (KeyValuePair<int, ShopProductConfig> kvp in shopProductConfigs)
        {
            ShopProductData data = null;
            if (!shopProductDatas.TryGetValue(kvp.Key, out data))
            {
                data = new ShopProductData();
                data.reloadDataByConfig(kvp.Value);
                shopProductDatas[data.productId] = data;
            }
        }
        // Rewrites _userData["data"] from the merged set, so the cache holds every product.
        cacheUserData();
    }

    public override void SaveCacheData()
    {
        foreach (var i in shopProductDatas)
        {
            i.Value.toDictionary();
        }
        base.SaveCacheData();
    }

    /// <summary>
    /// Rebuilds the "data" list from scratch on each call, replacing the previous list.
    /// </summary>
    public void cacheUserData()
    {
        List<object> products = new List<object>();
        foreach (var i in shopProductDatas)
        {
            products.Add(i.Value.toDictionary());
        }

        _userData["data"] = products;
    }

    /// <summary>
    /// Returns the first product whose config type matches, in dictionary enumeration order, which
    /// does not fix which one wins if several match; returns null if none match.
    /// </summary>
    public ShopProductData GetShopProductData(string type)
    {
        foreach (var i in shopProductDatas)
        {
            ShopProductData data = i.Value;
            if (data.config.Type == type)
            {
                return data;
            }
        }
        return null;
    }

    public ShopProductConfig GetShopProductConfig(string type)
    {
        foreach (var i in shopProductConfigs)
        {
            if (i.Value.Type == type)
            {
                return i.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns visible products of the given type in ascending Order. List.Sort is unstable, so
    /// products with equal Order may come out in any order.
    /// </summary>
    public List<ShopProductConfig> GetShopProducts(string type)
    {
        List<ShopProductConfig> temp = new List<ShopProductConfig>();

        foreach (var i in shopProductConfigs)
        {
            if (i.Value.Visible && i.Value.Type == type)
            {
                temp.Add(i.Value);
            }
        }

        temp.Sort((ShopProductConfig x, ShopProductConfig y) => {
            return x.Order.CompareTo(y.Order);
        });

        return temp;
    }

    /// <summary>
    /// Returns visible products whose ProductIdentifier passes the isNull check, in dictionary
    /// order and unsorted.
    /// </summary>
    public List<ShopProductConfig> GetAllIAPProducts()
    {
        List<ShopProductConfig> temp = new List<ShopProductConfig>();

        foreach (var i in shopProductConfigs)
        {
            if (i.Value.Visible && !i.Value.ProductIdentifier.isNull())
            {
                temp.Add(i.Value);
            }
        }

        return temp;
    }

    /// <summary>
    /// Reads the raw config rather than the parsed ShopProductConfigs, and is rebuilt on every get.
    /// Entries with an empty or missing productIdentifier are skipped, visibility is not checked,
    /// and the rest are sorted by their "order" value.
    /// </summary>
    public List<Dictionary<string, object>> IAPProductConfigs {
        get {
            Dictionary<string, object> config = DictionaryConvert.dictionaryValue(_config, "config");
            List<Dictionary<string, object>>  datas = new List<Dictionary<string, object>>();

            foreach (KeyValuePair<string, object> kvp in config)
            {
                Dictionary<string, object> subInfo = ObjectConvert.toDictionary(kvp.Value);
                if (string.IsNullOrEmpty(DictionaryConvert.stringValue(subInfo, "productIdentifier")))
                    continue;
                datas.Add(subInfo);
            }

            datas.Sort((Dictionary<string, object> x, Dictionary<string, object> y) => {
                return DictionaryConvert.intValue(x, "order").CompareTo(DictionaryConvert.intValue(y, "order"));
            });

            return datas;
        }
    }

    public ShopProductConfig GetConfigData(int productId)
    {
        return DictionaryConvert.objectValue(shopProductConfigs, productId, (ShopProductConfig)null);
    }

    /// <summary>
    /// Walks visible products of the type in ascending Order and returns the first whose first
    /// reward count exceeds lackCount, otherwise the last one. With counts 100, 500 and 1000 in
    /// that order, lackCount 300 gives 500, lackCount 500 gives 1000 because the test is strict,
    /// and lackCount 2000 gives 1000. If there is no product of the type, it returns null.
    /// </summary>
    public ShopProductConfig GetConfigData(string type, long lackCount)
    {
        List<ShopProductConfig> temp = new List<ShopProductConfig>();

        foreach (var i in shopProductConfigs)
        {
            ShopProductConfig config = i.Value;
            if (config.Visible && type.Equals(i.Value.Type))
            {
                temp.Add(config);
            }
        }

        temp.Sort((ShopProductConfig x, ShopProductConfig y) => {
            return x.Order.CompareTo(y.Order);
        });

        ShopProductConfig configData = null;
        for (int i = 0; i < temp.Count; i++)
        {
            double rewardCost = ConfigHandler<RewardDataHandler>.Instance.GetFirstReward(temp[i].RewardId).Count;
            ShopProductConfig config = ListConvert.objectValue(temp, i);
            if (rewardCost > lackCount)
            {
                configData = config;
                break;
            }
            configData = config;
        }

        return configData;
    }
}
