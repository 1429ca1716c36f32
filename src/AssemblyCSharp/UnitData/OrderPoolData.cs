/*
 * Tracks one order pool's runtime state: its refresh timers, the chapters it draws from, and the
 * candidate chips, rate multipliers, chapter-chip rewards and object rewards used to fill its
 * orders. refreshPool advances the refresh time and count, then repicks chapters and reward lists.
 * refreshWeaponChipIds rebuilds the chip candidates and rate slots from the chosen chapters.
 * generateOrder consumes those lists by random removal, so each entry fills at most one order per
 * rebuild. reloadSoldChip separately builds sell offers from chips the player holds, and the saved
 * fields round-trip through toCacheData and reloadDataByData.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void OnOrderPoolRefreshed(OrderPoolData orderPoolData);

public class OrderPoolData : UnitSimpleData<OrderPoolConfig>
{
    /// <summary>
    /// Raised from startEvent, and only for pools with a day or weekday schedule.
    /// </summary>
    public event OnOrderPoolRefreshed onRefreshPoolEvent;
    public int id { get; private set; }
    public int refreshCount { get; private set; }
    public int chapterRefreshTime { get; private set; }
    public bool hasRedPoint { get; private set; }

    public List<int> chapterList { get; private set; }
    public List<double> randomRate { get; private set; }
    /// <summary>
    /// When true, each soldChip order takes its multiplier and chip count from a drawn rate slot
    /// instead of using 1 and a plain random count.
    /// </summary>
    public bool canRateUp { get { return config.soldChip.rate.Count > 0; } }

    public List<int> chapter { get; private set; }

    public List<WeaponChipWeightObject> weaponChipIds { get; private set; }
    public List<int> rateIndexes { get; private set; }
    public List<double> rateList { get; private set; }

    public UpdateTimeObject refreshTimeObject { get; private set; }
    public int refreshTime { get; private set; }
    /// <summary>
    /// Pool id 1 never refreshes by time. For other pools the refresh is due once NTP time reaches
    /// refreshTime, which includes a refreshTime of 0.
    /// </summary>
    public bool canRefresh { get { return id != 1 && refreshTime <= NTPManger.Instance.time; } }
    public bool canChapterRefresh { get { return id != 1 && chapterRefreshTime <= NTPManger.Instance.time; } }

    /// <summary>
    /// Clamped at 0, so an overdue refresh reports no time left rather than a negative value.
    /// </summary>
    public int refreshRemainTime { get { return Mathf.Max(0, refreshTime - NTPManger.Instance.time); } }

    public List<OrderData> orderDatas { get; private set; }

    public List<OrderChapterChipConfig> chapterChips { get; private set; }
    public List<OrderObjectConfig> rewardObjectConfigs { get; private set; }

    public List<SoldData> soldDatas { get; private set; }

    public override void initialize()
    {
        base.initialize();

        chapterList = new List<int>();
        randomRate = new List<double>();
        weaponChipIds = new List<WeaponChipWeightObject>();
        orderDatas = new List<OrderData>();
        rateList = new List<double>();
        rateIndexes = new List<int>();

        chapterChips = new List<OrderChapterChipConfig>();

        rewardObjectConfigs = new List<OrderObjectConfig>();

        soldDatas = new List<SoldData>();

        refreshTimeObject = new UpdateTimeObject();
        refreshTimeObject.name = "refreshTimeObject";
        // The timer's start event copies its target time into refreshTime and notifies listeners;
        // see startEvent.
        refreshTimeObject.startEvent += startEvent;
    }

    /// <summary>
    /// Resets to a pool with no saved times, so refreshTime 0 marks a pool that has never
    /// refreshed. A day interval takes precedence over a weekday when both are configured.
    /// </summary>
    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();

        id = config.id;
        chapterRefreshTime = 0;
        refreshCount = 0;
        chapter = new List<int>();
        refreshTime = 0;

        if (config.refreshDay != 0)
        {
            refreshTimeObject.refreshDay = config.refreshDay;
        }
        else if (config.weekDay != 0)
        {
            refreshTimeObject.weekDay = config.weekDay;
        }
    }

    /// <summary>
    /// Restores saved state, but the timer schedule is still taken from config rather than from the
    /// saved data.
    /// </summary>
    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        id = DictionaryConvert.intValue(parameters, "id");
        chapterRefreshTime = DictionaryConvert.intValue(parameters, "chapterRefreshTime");
        refreshCount = DictionaryConvert.intValue(parameters, "refreshCount");
        chapter = DictionaryConvert.intListValue(parameters, "chapter");
        hasRedPoint = DictionaryConvert.boolValue(parameters, "hasRedPoint");
        refreshTime = DictionaryConvert.intValue(parameters, "refreshTime");

        if (config.refreshDay != 0)
        {
            refreshTimeObject.refreshDay = config.refreshDay;
        }
        else if (config.weekDay != 0)
        {
            refreshTimeObject.weekDay = config.weekDay;
        }
    }

    /// <summary>
    /// Aligns the timer with the saved refreshTime, and does nothing until NTP time is effective. A
    /// refreshTime of 0 restarts the timer with start(true) instead of aligning.
    /// </summary>
    public void checkDayRefresh()
    {
        if (!NTPManger.Instance.isEffective)
            return;

        if (config.weekDay != 0)
        {
            if(refreshTime == 0)
            {
                refreshTimeObject.start(true);
                return;
            }
            refreshTimeObject.startByWeekDay();
            // For weekday pools, both the timer target and refreshTime end up holding the earlier
            // of the two. A refresh already due is therefore never pushed back to the next
            // weekday.
            if (refreshTime < refreshTimeObject.targetTime)
            {
                refreshTimeObject.targetTime = refreshTime;
            }
            else
            {
                refreshTime = refreshTimeObject.targetTime;
            }
        }
        else
        {
            // Day-interval pools keep the saved refreshTime as the timer target whether or not it
            // is due; only a never-set time restarts the timer.
            if (canRefresh)
            {
                if (refreshTime == 0)
                {
                    refreshTimeObject.start(true);
                    return;
                }
                refreshTimeObject.targetTime = refreshTime;
            }
            else
            {
                refreshTimeObject.targetTime = refreshTime;
            }
        }
    }

    void startEvent()
    {
        // Pools without a schedule ignore timer starts, so refreshTime stays as updateRefreshTime
        // set it.
        if (config.refreshDay > 0 || config.weekDay > 0)
        {
            refreshTime = refreshTimeObject.targetTime;

            if (onRefreshPoolEvent != null)
                onRefreshPoolEvent(this);
        }
    }

    public bool updateByNtpTime(int ntpTime)
    {
        // Pools without a schedule always report false without ticking the timer.
        if (config.refreshDay > 0 || config.weekDay > 0)
            return refreshTimeObject.updateByNtpTime(ntpTime);
        return false;
    }

    public void sortOrderDatas()
    {
        // Orders end up in ascending index order.
        orderDatas.Sort((x, y) =>
        {
            return x.index.CompareTo(y.index);
        });
    }

    protected override void updateValue()
    {
        base.updateValue();
    }

    /// <summary>
    /// True when every order has status 0 or 2; an order with any other status makes it false. A
    /// pool with no orders counts as sold out.
    /// </summary>
    public bool allSoldOut { get {
            bool sold = true;
            foreach(OrderData orderData in orderDatas)
            {
                if (orderData.status == 0 || orderData.status == 2)
                    continue;

                sold = false;
                break;
            }
            return sold;
        } }

    /// <summary>
    /// True when any status-1 order has no reward or no cost.
    /// </summary>
    public bool needRepairData {  get {
            bool repair = false;
            foreach(OrderData orderData in orderDatas)
            {
                if (orderData.status == 1 && (orderData.reward == null || orderData.cost == null))
                {
                    repair = true;
                    break;
                }
            }
            return repair;
        } }

    public void hideRedPoint()
    {
        hasRedPoint = false;
    }

    /// <summary>
    /// Writes the persisted fields, then defers to the base call for the returned dictionary;
    /// reloadDataByData reads the same keys back.
    /// </summary>
    public override Dictionary<string, object> toCacheData()
    {
        cacheData["id"] = id;
        cacheData["refreshTime"] = refreshTime;
        cacheData["chapterRefreshTime"] = chapterRefreshTime;
        cacheData["refreshCount"] = refreshCount;
        cacheData["chapter"] = chapter;
        cacheData["hasRedPoint"] = hasRedPoint;
        return base.toCacheData();
    }

    /// <summary>
    /// Linear search that keeps each weapon chip id at most once in weaponChipIds.
    /// </summary>
    bool hasWeaponChipId(int weaponChipId)
    {
        return weaponChipIds.Find(x =>
        {
            return x.weaponChipId == weaponChipId;
        }) != null;
    }

    /// <summary>
    /// Rebuilds chip candidates from the chosen chapters. Each chip id is added once, weighted by
    /// the pool's count config in the first chapter that offers it. Chapters without a repeat
    /// reward or order config are skipped. When orderData is given, chips already asked for by
    /// other status-1 orders are removed, so the order being regenerated cannot duplicate them.
    /// Finally it refills the rate slots.
    /// </summary>
    public void refreshWeaponChipIds(ChapterConfigRoot chapterConfigRoot, OrderConfigRoot orderConfigRoot,OrderData orderData = null)
    {
        if (config.soldChip == null)
            return;

        weaponChipIds.Clear();
        foreach (int c_chapter in chapter)
        {
            ChapterConfig chapterConfig = chapterConfigRoot.getChapterConfig(c_chapter);

            if (chapterConfig.repeatReward == null)
                continue;

            OrderChapterConfig orderChapterConfig = orderConfigRoot.getChapterConfig(c_chapter);

            if (orderChapterConfig == null)
                continue;

            OrderCountConfig orderCountConfig = orderChapterConfig.getCountConfig(id);

            foreach (int weaponChipId in chapterConfig.repeatReward.weaponChipIds)
            {
                if (hasWeaponChipId(weaponChipId))
                    continue;

                WeaponChipWeightObject weaponChipWeightObject = new WeaponChipWeightObject();
                weaponChipWeightObject.reload(c_chapter, weaponChipId, orderCountConfig.weight);

                weaponChipIds.Add(weaponChipWeightObject);
            }
        }

        if(orderData != null)
        {
            foreach(OrderData orderData1 in orderDatas)
            {
                if (orderData1 == orderData)
                    continue;

                if (orderData1.status == 1 && orderData1.costObjConfig != null)
                {
                    weaponChipIds.RemoveAll(x => { return x.weaponChipId == orderData1.costObjConfig.Fid; });
                }
            }
        }

        // rateIndexes holds 0 to n-1 so generateOrder can remove a random slot and read the
        // matching multiplier; three rates give indexes 0, 1 and 2.
        rateList.Clear();
        rateIndexes.Clear();
        if (canRateUp)
        {
            rateList.AddRange(getRandomRate());
            for (int i = 0; i < rateList.Count; ++i)
            {
                rateIndexes.Add(i);
            }
        }
    }

    /// <summary>
    /// Every extraRateInterval-th refresh count uses an extra table; other counts roll one value
    /// per weight table. With interval 3 and two firstExtraRate rows, count 0 gives group 0 and row
    /// 0 (Max clamps -1), count 3 gives row 0, and count 6 gives row 1. Count 9 is group 3, above
    /// the row count, so a random extraRate row is used. Count 4 rolls from rate.
    /// </summary>
    public List<double> getRandomRate()
    {
        if(refreshCount % config.soldChip.extraRateInterval == 0)
        {
            int groupIndex = refreshCount / config.soldChip.extraRateInterval;

            if(groupIndex <= config.soldChip.firstExtraRate.Count)
            {
                return config.soldChip.firstExtraRate[Mathf.Max(0,groupIndex - 1)];
            }

            return config.soldChip.extraRate.getRandomOne();
        }

        // randomRate is reused, so the next roll overwrites the returned list;
        // refreshWeaponChipIds copies its values into rateList first.
        randomRate.Clear();
        foreach (List<OrderWeightConfig> orderWeightConfigs in config.soldChip.rate)
        {
            randomRate.Add(orderWeightConfigs.getRandomOneByWeight().count);
        }

        return randomRate;
    }

    /// <summary>
    /// Keeps timed refreshes on the old schedule by subtracting the time already spent in the
    /// current interval. With interval 3600, a previous time of 1000 and now at 8400, 7400 seconds
    /// have passed: 2 whole intervals plus 200. The next refresh is then 8400 + 3400 = 11800. A
    /// never-set time gets a full interval. The count and red point change even without a timed
    /// interval.
    /// </summary>
    public void updateRefreshTime()
    {
        if (config.refreshTime > 0)
        {
            int now = NTPManger.Instance.time;

            int prevTime = refreshTime;
            int time = config.refreshTime;


            if(prevTime > 0)
            {
                int diff = now - prevTime - config.refreshTime * Mathf.FloorToInt((float)(now - prevTime) / config.refreshTime);
                time = config.refreshTime - diff;
            }

            refreshTime = now + Mathf.Max(0, time);
        }

        refreshCount++;
        hasRedPoint = true;
    }

    public void refreshPool(ChapterDataRoot chapterDataRoot)
    {
        // Runs first, so a zero chapter refresh interval can copy the new refreshTime.
        updateRefreshTime();

        int now = NTPManger.Instance.time;

        if(config.soldChip != null)
        {
            // Chapters are repicked when their own timer is due or when none are chosen yet.
            if(canChapterRefresh || chapter.Count == 0)
            {
                int min = config.soldChip.minChapter;
                // With range [1, 10], offset 2 and current chapter 5, max is 3 and the candidates
                // are 1 to 3; a max below min yields no candidates.
                int max = Mathf.Min(config.soldChip.maxChapter, chapterDataRoot.currentChapter - config.soldChip.chpaterOffset);

                chapterList.Clear();
                for (int i = min; i <= max; ++i)
                {
                    chapterList.Add(i);
                }

                chapter.Clear();
                // Draws chapterCount distinct chapters, fewer if candidates run out, or takes them
                // all when chapterCount is 0 or less.
                if (config.soldChip.chapterCount > 0)
                {
                    for (int i = 0; i < config.soldChip.chapterCount; ++i)
                    {
                        if (chapterList.Count <= 0)
                            break;

                        chapter.Add(chapterList.getRandomOneByRemove());
                    }
                }
                else
                {
                    chapter.AddRange(chapterList);
                }

                if (config.soldChip.chapterRefreshTime > 0)
                    chapterRefreshTime = now + config.soldChip.chapterRefreshTime;
                else
                    chapterRefreshTime = refreshTime;
            }
        }

        if(config.chapterChips.Count > 0)
        {
            ChapterConfig nextChapter = chapterDataRoot.config.getChapterConfig(chapterDataRoot.currentChapter + 1);

            chapterChips.Clear();
            
            for(int i = 0; i < config.chapterChips.Count; ++i)
            {
                OrderChapterChipConfig orderChapterChipConfig = config.chapterChips[i];

                // chipNext entries are dropped when the next chapter has no config or no repeat
                // reward, because generateOrder takes their chips from that chapter.
                if (orderChapterChipConfig.type == "chipNext" && (nextChapter == null || nextChapter.repeatReward == null))
                    continue;

                chapterChips.Add(orderChapterChipConfig);
            }
        }

        // With no object entries in config, the previous rewardObjectConfigs list is kept as is.
        if (config.objectConfigs.Count > 0)
        {
            rewardObjectConfigs.Clear();
            rewardObjectConfigs.AddRange(config.objectConfigs);
        }
    }

    /// <summary>
    /// Fills one order according to its config type and does nothing for other types. soldChip asks
    /// for chips and pays gold; chapterChip and object pay a configured reward for a configured
    /// cost. Each draw removes its pick, so later orders filled from the same lists get different
    /// entries.
    /// </summary>
    public void generateOrder(ChapterDataRoot chapterDataRoot,OrderConfigRoot orderConfigRoot, OrderData orderData)
    {
        if(orderData.config.type == "soldChip")
        {
            // With no chip candidates left, the order stays ungenerated.
            if (weaponChipIds.Count == 0)
                return;

            WeaponChipWeightObject weaponChipWeightObject = weaponChipIds.getRandomOneByWeightRemove();
            OrderChapterConfig orderChapterConfig = orderConfigRoot.getChapterConfig(weaponChipWeightObject.chapterId);

            if (orderChapterConfig == null)
            {
                return;
            }

            OrderCountConfig orderCountConfig = orderChapterConfig.getCountConfig(id);
            int weaponChipCount = orderCountConfig.randomChipCount;
            double rate = 1;

            // One slot index selects both the multiplier and the chip count, so slot i's rate and
            // count stay paired.
            if (canRateUp)
            {
                int index = rateIndexes.getRandomOneByRemove();
                rate = rateList[index];
                weaponChipCount = orderCountConfig.getRandomChipCountByIndex(index);
            }

            double goldCount = orderChapterConfig.randomGoldCount;

            // Gold scales with the chip count: 20 gold per chip and 5 chips give a 100-gold
            // reward.
            ObjectKeyCount reward = new ObjectKeyCount("resourceGold", goldCount * weaponChipCount);
            ObjectKeyCount cost = new ObjectKeyCount("weaponChip" + weaponChipWeightObject.weaponChipId, weaponChipCount);

            orderData.generateOrder(reward, cost, 0, rate);
        }else if(orderData.config.type == "chapterChip")
        {
            ObjectKeyCount reward = null;
            OrderChapterChipConfig randomConfig = chapterChips.getRandomOneByWeightRemove();

            // resourceContribution pays its configured count directly. Other types pay a random
            // chip from the current chapter's repeat reward, or from the next chapter's for
            // chipNext.
            if(randomConfig.type == "resourceContribution")
            {
                reward = new ObjectKeyCount(randomConfig.type, randomConfig.count);
            }
            else
            {
                int randomChapter = randomConfig.type == "chipNext" ? chapterDataRoot.currentChapter + 1 : chapterDataRoot.currentChapter;
                ChapterConfig chapter = chapterDataRoot.config.getChapterConfig(randomChapter);

                int randomCount = randomConfig.count;
                // A count of 0 or less falls back to the chapter pool's average times the config's
                // time, so an average of 4 and a time of 3 give 12 chips.
                if (randomCount <= 0)
                    randomCount = chapter.repeatReward.poolConfig.average * randomConfig.time;

                reward = new ObjectKeyCount("weaponChip" + chapter.repeatReward.id.getRandomOne(), randomCount);
            }

            ObjectKeyCount cost = randomConfig.cost;
            float costOffsetRate = 0f;
            // The cost is multiplied by 1 plus an offset drawn from minCostOffset and the offset
            // span, but only when costOffset has entries; otherwise the configured cost is used
            // unchanged.
            if(randomConfig.costOffset.Count > 0)
            {
                costOffsetRate = FloatConvert.toCCRandom01(randomConfig.maxCostOffset - randomConfig.minCostOffset) + randomConfig.minCostOffset;
            }
            orderData.generateOrder(reward, new ObjectKeyCount(cost.Key, cost.Count * (1 + costOffsetRate)), 0, 1);
        }
        else if(orderData.config.type == "object")
        {
            OrderObjectConfig orderObjectConfig = rewardObjectConfigs.getRandomOneByWeightRemove();
            ObjectKeyCount cost = orderObjectConfig.cost;
            float costOffsetRate = 0f;
            if (orderObjectConfig.costOffset.Count > 0)
            {
                costOffsetRate = FloatConvert.toCCRandom01(orderObjectConfig.maxCostOffset - orderObjectConfig.minCostOffset) + orderObjectConfig.minCostOffset;
            }
            // Object orders take their order index from the config entry; the other types pass 0.
            orderData.generateOrder(orderObjectConfig.reward, new ObjectKeyCount(cost.Key, cost.Count * (1 + costOffsetRate)), orderObjectConfig.index, 1);
        }
    }

    /// <summary>
    /// Builds sell offers from every chapter up to chapterDataRoot.chapterId that has a repeat
    /// reward and order config. It clears and reuses weaponChipIds, discarding any candidates
    /// prepared for generateOrder. Rings, ring equipment, unknown weapons and chips with a zero
    /// count are skipped. Each offer sells the whole held count for a random per-chip gold value
    /// times that count.
    /// </summary>
    public void reloadSoldChip(ChapterDataRoot chapterDataRoot,OrderConfigRoot orderConfigRoot)
    {
        soldDatas.Clear();
        weaponChipIds.Clear();
        foreach (var kvp in chapterDataRoot.config.chapterConfigs)
        {
            ChapterConfig chapterConfig = kvp.Value;
            if(chapterConfig.id <= chapterDataRoot.chapterId && chapterConfig.repeatReward != null)
            {
                OrderChapterConfig orderChapterConfig = orderConfigRoot.getChapterConfig(chapterConfig.id);
                if (orderChapterConfig == null)
                    continue;

                foreach (int weaponChipId in chapterConfig.repeatReward.weaponChipIds)
                {
                    if (hasWeaponChipId(weaponChipId))
                        continue;

                    WeaponChipWeightObject weaponChipWeightObject = new WeaponChipWeightObject();
                    // The weight is 0 because this list is only walked here, never drawn from by
                    // weight.
                    weaponChipWeightObject.reload(chapterConfig.id, weaponChipId, 0);

                    weaponChipIds.Add(weaponChipWeightObject);
                }
            }
        }

        foreach (WeaponChipWeightObject weaponChipWeightObject in weaponChipIds)
        {
            WeaponConfig weaponConfig = DataHandler<WeaponDataHandler>.Instance.getWeaponConfig(weaponChipWeightObject.weaponChipId);
            if (weaponConfig == null || weaponConfig.type == Const.WeaponType.Ring || weaponConfig.type == Const.WeaponType.RingEquip)
                continue;

            WeaponChipData weaponChipData = DataHandler<WeaponChipDataHandler>.Instance.getWeaponChipData(weaponChipWeightObject.weaponChipId);

            if (Mathd.isZero(weaponChipData.count))
                continue;

            OrderChapterConfig orderChapterConfig = orderConfigRoot.getChapterConfig(weaponChipWeightObject.chapterId);
            if (orderChapterConfig == null)
                continue;

            double goldCount = orderChapterConfig.randomGoldCount;
            SoldData soldData = new SoldData();
            soldData.generateOrder(id,weaponChipWeightObject.weaponChipId, weaponChipData.count, goldCount * weaponChipData.count);

            soldDatas.Add(soldData);
        }
    }

    public float getUpRate(int count)
    {
        // Pools without sold-chip config always get 1; otherwise OrderSoldChipConfig.getUpRate
        // decides.
        if (config.soldChip == null)
            return 1;

        return config.soldChip.getUpRate(count);
    }
}
