/*
 * Loads the whole order configuration tree. OrderConfigRoot.initialize builds pool configs from
 * the "config" list, orders from "order" and chapter settings from "chapter", then links each
 * order to its pool. Each OrderPoolConfig parses its optional sold-chip block, its chapter-chip
 * list and its object order list, and numbers the object entries by position. hasWeaponChipId on
 * the root asks the pools in turn, and each pool scans the rewards of its object entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class OrderPoolId
{
    public const int Dage = 1;      //原量订单池
    public const int Dashu2 = 2;    //大数订单池2000
    public const int Dashu3 = 3;    //大数订单池4000次数
    public const int Dashu4 = 4;    //大数订单池 无次数
    public const int Zhazhahui5 = 5;    //抓娃娃活动
    public const int Zhazhahui6 = 6;    //抓娃娃累计登陆
}

public class OrderPoolType
{
    public const string Dage = "dage";      //原量
    public const string Dashu = "dashu";    //大数
    public const string Zhazhahui = "zhazhahui"; //抓娃娃活动
}

public class OrderPoolConfig : NSConfigObject
{

    public string type { get; private set; }         //类型
    public int refreshTime { get; private set; }        //刷新时间 单位秒
    public int refreshDay { get; private set; }         //每周刷新时间 0-6 对应周一到周日 -2表示永远不刷新
    public int weekDay { get; private set; }         //每周几


    public OrderSoldChipConfig soldChip { get; private set; }
    public List<OrderChapterChipConfig> chapterChips { get; private set; }
    public List<OrderObjectConfig> objectConfigs { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        id = DictionaryConvert.intValue(parameters, "id");
        type = DictionaryConvert.stringValue(parameters, "type");
        refreshTime = DictionaryConvert.intValue(parameters, "refreshTime");
        refreshDay = DictionaryConvert.intValue(parameters, "refreshDay");
        weekDay = DictionaryConvert.intValue(parameters, "weekDay");

        // soldChip is only created when the key exists, so a pool without it keeps a null
        // soldChip.
        if (parameters.TryGetValue("soldChip", out var tempSoldChip))
        {
            soldChip = new OrderSoldChipConfig();
            soldChip.initialize(ObjectConvert.toDictionary(tempSoldChip));
        }
        chapterChips = DictionaryConvert.objectListValue<OrderChapterChipConfig>(parameters, "chapterChip");
        objectConfigs = DictionaryConvert.objectListValue<OrderObjectConfig>(parameters, "object");
        // Stores each object entry's list position in its index field.
        for (int i = 0; i < objectConfigs.Count; i++)
        {
            objectConfigs[i].index = i;
        }
    }

    /// <summary>
    /// Returns true as soon as any object entry rewards a "weaponChip" whose Fid equals the given
    /// id; returns false when none do or the list is empty.
    /// </summary>
    public bool hasWeaponChipId(int weaponChipId)
    {
        foreach (var objectTempConfig in objectConfigs)
        {
            var reward = objectTempConfig.reward.ObjectConfig;
            if(reward.Type == "weaponChip" && reward.Fid == weaponChipId)
            {
                return true;
            }
        }
        return false;
    }

}


public class OrderConfigRoot : NSConfigObject
{
    public Dictionary<int, OrderPoolConfig> orderPoolConfigs { get; private set; }
    public List<OrderPoolConfig> orderPoolList { get; private set; }

    public Dictionary<int, OrderConfig> orderConfigs { get; private set; }
    public List<OrderConfig> orderList { get; private set; }

    public Dictionary<int, OrderChapterConfig> chapter { get; private set; }


    public OrderChapterConfig getChapterConfig(int chapter)
    {
        // Passes null as the fallback, so callers get null for a chapter with no entry.
        return DictionaryConvert.objectValue(this.chapter, chapter,null as OrderChapterConfig);
    }


    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        orderPoolConfigs = DictionaryConvert.objectDictValueByList <OrderPoolConfig>(parameters, "config");
        orderPoolList =   DictionaryConvert.getValuesList(orderPoolConfigs);

        orderConfigs = DictionaryConvert.objectDictValueByList<OrderConfig>(parameters, "order");
        orderList = DictionaryConvert.getValuesList(orderConfigs);

        chapter = DictionaryConvert.objectDictValueByDict<OrderChapterConfig>(parameters, "chapter");

        // This loop must run after orderPoolConfigs is built; an order whose pool id has no pool
        // config gets a null poolConfig.
        foreach (var keyValue in orderConfigs)
        {
            keyValue.Value.poolConfig = DictionaryConvert.objectValue(orderPoolConfigs, keyValue.Value.pool,null as OrderPoolConfig);
        }
    }

    /// <summary>
    /// Checks the pools in orderPoolList order and stops at the first pool that reports the chip.
    /// </summary>
    public bool hasWeaponChipId(int weaponChipId)
    {
        foreach (var poolConfig in orderPoolList)
        {
            if (poolConfig.hasWeaponChipId(weaponChipId))
                return true;
        }
        return false;
    }
}
