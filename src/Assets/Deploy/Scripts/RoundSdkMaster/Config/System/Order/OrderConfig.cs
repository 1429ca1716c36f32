/*
 * Defines the order type tags and the per-order config, which holds a pool id, a type, a refresh
 * delay in seconds and an unlock chapter, all read in initialize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class OrderType
{
    public const string SoldChip = "soldChip";  //卖芯片
    public const string ChapterChip = "chapterChip";  //章节芯片
    public const string Object = "object"; //物品
}



public class OrderConfig : NSConfigObject
{
    public int pool { get; private set; }               //订单池子
    public string type { get; private set; }             //订单类型
    public int refreshTime { get; private set; }        //刷新时间 单位秒

    public int unlockChapterId { get; private set; }        //解锁章节

    /// <summary>
    /// Not read in initialize; OrderConfigRoot fills it after all pools are loaded, and it stays
    /// null when the order's pool id matches no pool.
    /// </summary>
    public OrderPoolConfig poolConfig;


    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        id = DictionaryConvert.intValue(parameters, "id");
        pool = DictionaryConvert.intValue(parameters, "pool");
        type = DictionaryConvert.stringValue(parameters, "type");
        refreshTime = DictionaryConvert.intValue(parameters, "refreshTime");

        unlockChapterId = DictionaryConvert.intValue(parameters, "unlockChapterId");
    }
}
