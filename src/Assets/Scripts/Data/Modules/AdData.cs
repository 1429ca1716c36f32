/*
 * Holds the ad configuration and the player's ad counters for energy, ticket and dage ads.
 * AdsConfigRoot reads limits, buff values and book id lists from the nested "config" dictionary.
 * AdsDataRoot uses that AdsConfigRoot through its base's config property. It keeps one watch count
 * per ad kind and resets a count when that kind's UpdateTimeObject raises startEvent. Counters and
 * refresh target times are written to cacheData under the same keys reloadDataByData reads. The
 * buff and book counters step through configured sequences before falling back to random picks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdsConfigRoot
{
    #region 广告Buff类型

    /// <summary>
    /// These are the buff kinds getShowAdBuff returns. Its random fallback yields only these two
    /// values, while adGameBuffSequence entries are returned as they are.
    /// </summary>
    public const int AdGameATK = 0;
    public const int AdGameHP = 1;
    #endregion
    #region 广告图鉴类型

    public const string AdTypeAttack = "attack";
    public const string AdTypeHealth = "health";
    public const string AdTypeBook9 = "book9";
    #endregion
    // 达格广告每日最大次数
    public int dageAdsLimit { get; private set; }
    // 门票广告每日最大次数
    public int ticketAdsLimit { get; private set; }
    // 能量广告每日最大次数
    public int energyAdsLimit { get; private set; }
    // 每次观看增加的能量数量
    public int energyAddCount { get; private set; }
    // 广告Buff属性
    public float adGameBuffATK { get; private set; }
    public float adGameBuffHP { get; private set; }
    /// <summary>
    /// getShowAdBuff returns these entries in order, one per call, and switches to random picks
    /// once they run out.
    /// </summary>
    public List<int> adGameBuffSequence { get; private set; }
    // 广告通用图鉴列表
    public List<int> constBookIds { get; private set; }
    // 广告随机图鉴列表
    public List<string> randomBookIds { get; private set; }
    /// <summary>
    /// Each entry is an index into randomBookIds, not an id. getRandomAds uses these entries in
    /// order before it picks at random.
    /// </summary>
    public List<int> randomBookSequence { get; private set; }

    public AdsConfigRoot()
    {
    }
    /// <summary>
    /// Every field comes from the dictionary under "config" inside parameters, not from parameters
    /// itself. constBookIds is read from the key "constBookId".
    /// </summary>
    public AdsConfigRoot(Dictionary<string, object> parameters)
    {
        Dictionary<string, object> config = DictionaryConvert.dictionaryValue(parameters, "config");
        dageAdsLimit = DictionaryConvert.intValue(config, "dageAdsLimit");
        // 门票广告每日最大次数
        ticketAdsLimit = DictionaryConvert.intValue(config, "ticketAdsLimit");
        // 能量广告每日最大次数
        energyAdsLimit = DictionaryConvert.intValue(config, "energyAdsLimit");
        // 每次观看增加的能量数量
        energyAddCount = DictionaryConvert.intValue(config, "energyAddCount");

        adGameBuffATK = DictionaryConvert.floatValue(config, "adGameBuffATK");
        adGameBuffHP = DictionaryConvert.floatValue(config, "adGameBuffHP");
        adGameBuffSequence = DictionaryConvert.intListValue(config, "adGameBuffSequence");

        constBookIds = DictionaryConvert.intListValue(config, "constBookId");
        randomBookIds = DictionaryConvert.stringListValue(config, "randomBookIds");
        randomBookSequence = DictionaryConvert.intListValue(config, "randomBookSequence");
    }
}

public class AdsDataRoot : UnitSimpleData<AdsConfigRoot>
{
    public event OnAdsCountChanged energyAdsCountChangedEvent;

    public event OnAdsCountChanged ticketAdsCountChangedEvent;

    public event OnAdsCountChanged dageAdsCountChangedEvent;
    // 每日门票广告观看次数
    public int ticketAdsCount { get; private set; }
    // 每日能量广告观看次数
    public int energyAdsCount { get; private set; }
    // 每日达格广告观看次数
    public int dageAdsCount { get; private set; }
    // 广告BUFF计数器
    public int adGameBuffCount { get; private set; }
    public int adBookCount { get; private set; }
    /// <summary>
    /// Remaining watches clamp at zero. For example, a limit of 5 with a count of 7 gives 0 rather
    /// than -2.
    /// </summary>
    public int ticketAdsRemainCount { get { return Mathf.Max(0, config.ticketAdsLimit - ticketAdsCount); } }
    public int energyAdsRemainCount { get { return Mathf.Max(0, config.energyAdsLimit - energyAdsCount); } }
    public int dageAdsRemainCount { get { return Mathf.Max(0, config.dageAdsLimit - dageAdsCount); } }
    public UpdateTimeObject energyTimeObject { get; private set; }  // Ads刷新时间
    public UpdateTimeObject ticketTimeObject { get; private set; }
    public UpdateTimeObject dageTimeObject { get; private set; }

    /// <summary>
    /// 子类必须重写的方法 初始化方法
    /// </summary>
    public override void initialize()
    {
        // The three timers are created here and subscribed to their reset handlers. This must run
        // before reloadDataByConfig or reloadDataByData, because both of them dereference the
        // timers.
        base.initialize();
        energyTimeObject = new UpdateTimeObject();
        energyTimeObject.name = "energyTimeObject";
        energyTimeObject.startEvent += startEnergyEvent;
        ticketTimeObject = new UpdateTimeObject();
        ticketTimeObject.name = "ticketTimeObject";
        ticketTimeObject.startEvent += startTicketEvent;
        dageTimeObject = new UpdateTimeObject();
        dageTimeObject.name = "dageTimeObject";
        dageTimeObject.startEvent += startDageEvent;
    }

    /// <summary>
    /// 通过配置文件中的数据初始化 子类必须重写的方法
    /// </summary>
    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        // Loading from config alone starts all three refresh timers. Loading from saved data
        // restores their stored target times instead.
        energyTimeObject.start(true);
        ticketTimeObject.start(true);
        dageTimeObject.start(true);
    }

    /// <summary>
    /// 通过数据文件中的数据初始化 子类必须重写的方法
    /// </summary>
    /// <param name="parameters"></param>
    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        // These keys must match the ones written in toCacheData, or the saved counters and refresh
        // times are not found on load.
        energyTimeObject.targetTime = DictionaryConvert.intValue(parameters, "energyAdsRefreshTime");
        ticketTimeObject.targetTime = DictionaryConvert.intValue(parameters, "ticketAdsRefreshTime");
        dageTimeObject.targetTime = DictionaryConvert.intValue(parameters, "dageAdsRefreshTime");
        ticketAdsCount = DictionaryConvert.intValue(parameters, "ticketAdsCount");
        energyAdsCount = DictionaryConvert.intValue(parameters, "energyAdsCount");
        dageAdsCount = DictionaryConvert.intValue(parameters, "dageAdsCount");
        adGameBuffCount = DictionaryConvert.intValue(parameters, "adGameBuffCount");
        adBookCount = DictionaryConvert.intValue(parameters, "adBookCount");
    }

    /// <summary>
    /// 刷新事件
    /// </summary>
    public void startEnergyEvent()
    {
        // This runs through energyTimeObject.startEvent. It zeroes the count and passes the new
        // value to listeners, so energyAdsRemainCount returns to the configured limit.
        energyAdsCount = 0;
        if (energyAdsCountChangedEvent != null)
        {
            energyAdsCountChangedEvent(energyAdsCount);
        }
    }
    public void startTicketEvent()
    {
        ticketAdsCount = 0;
        if (ticketAdsCountChangedEvent != null)
        {
            ticketAdsCountChangedEvent(ticketAdsCount);
        }
    }
    public void startDageEvent()
    {
        dageAdsCount = 0;
        if (dageAdsCountChangedEvent != null)
        {
            dageAdsCountChangedEvent(dageAdsCount);
        }
    }

    /// <summary>
    /// Each watched ad raises the count by one and notifies listeners. The limit is applied only
    /// through energyAdsRemainCount, which clamps at zero.
    /// </summary>
    public void addEnergyAds()
    {
        energyAdsCount++;
        if (energyAdsCountChangedEvent != null)
        {
            energyAdsCountChangedEvent(energyAdsCount);
        }
    }

    public void addTicketAds()
    {
        ticketAdsCount++;
        if (ticketAdsCountChangedEvent != null)
        {
            ticketAdsCountChangedEvent(ticketAdsCount);
        }
    }

    public void addDageAds()
    {
        dageAdsCount++;
        if (dageAdsCountChangedEvent != null)
        {
            dageAdsCountChangedEvent(dageAdsCount);
        }
    }

    /// <summary>
    /// Advances the timers in the order energy, ticket, dage and stops at the first one that
    /// returns true. A true from energy therefore leaves ticket and dage untouched on this call. A
    /// false result means none of the three returned true.
    /// </summary>
    public bool updateByNtpTime(int ntpTime)
    {
        bool result = energyTimeObject.updateByNtpTime(ntpTime);
        if (result)
            return result;

        result = ticketTimeObject.updateByNtpTime(ntpTime);
        if (result)
            return result;

        result = dageTimeObject.updateByNtpTime(ntpTime);
        return result;
    }

    /// <summary>
    /// 获取当前广告增益、
    /// </summary>
    /// <returns></returns>
    public int getShowAdBuff()
    {
        // Sequence entries are used by position. With adGameBuffSequence [1, 0], calls at counts 0
        // and 1 return 1 and then 0, and from count 2 on the result is random. The counter grows
        // on every call and is saved, so the position carries across sessions.
        int type = 0;
        // 先读取序列的数据
        if (adGameBuffCount < config.adGameBuffSequence.Count)
        {
            type = config.adGameBuffSequence[adGameBuffCount];
        }
        // 如果超出序列个数 则进行随机
        else
        {
            // A random value below zero maps to AdGameATK; any other value maps to AdGameHP.
            type = FloatConvert.toCCRandomMINUS11(1) < 0 ? 0 : 1;
        }
        adGameBuffCount++;
        return type;
    }

    /// <summary>
    /// 获取随机广告列表
    /// </summary>
    /// <returns></returns>
    public string getRandomAds()
    {
        string id = string.Empty;
        // With randomBookSequence [2, 0] and randomBookIds [a, b, c], the first two calls return c
        // and then a, and later calls pick any id from the list. adBookCount is saved, so the
        // sequence resumes where it stopped.
        if (adBookCount < config.randomBookSequence.Count)
        {
            int index = config.randomBookSequence[adBookCount];
            id = config.randomBookIds[index];
        }
        else
        {
            id = ListConvert.getRandomOne(config.randomBookIds);
        }
        adBookCount++;
        return id;
    }



    /// <summary>
    /// 获取缓存数据
    /// </summary>
    /// <returns></returns>
    public override Dictionary<string, object> toCacheData()
    {
        // Each key mirrors one read in reloadDataByData. The values are placed in cacheData before
        // delegating to the base implementation, whose result is returned.
        cacheData["ticketAdsCount"] = ticketAdsCount;
        cacheData["energyAdsCount"] = energyAdsCount;
        cacheData["dageAdsCount"] = dageAdsCount;
        cacheData["ticketAdsRefreshTime"] = ticketTimeObject.targetTime;
        cacheData["energyAdsRefreshTime"] = energyTimeObject.targetTime;
        cacheData["dageAdsRefreshTime"] = dageTimeObject.targetTime;
        cacheData["adGameBuffCount"] = adGameBuffCount;
        cacheData["adBookCount"] = adBookCount;
        return base.toCacheData();
    }
}
