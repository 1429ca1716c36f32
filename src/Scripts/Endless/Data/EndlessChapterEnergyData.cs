/*
 * Tracks the endless energy count against EndlessChapterEnergyConfig, with a timer object whose
 * start event refills it. initialize creates the timer, reloadDataByConfig starts it, and
 * reloadDataByData restores count and targetTime, so initialize must run before either reload. The
 * count-changing methods raise onChangeCountEvent.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessChapterEnergyData : UnitSimpleData<EndlessChapterEnergyConfig>
{
    /// <summary>
    /// Raised only when addCount pushes the count past maxLimit, after clamping.
    /// </summary>
    public OnCustomAction resourceReachLimitEvent;

    public int count
    {
        get;
        private set;
    }

    public event OnCustomAction onChangeCountEvent;

    public UpdateTimeObject updateTimeObject
    {
        get;
        private set;
    }

    public bool isCountEnough
    {
        get
        {
            return this.count > 0;
        }
    }

    /// <summary>
    /// 进度
    /// </summary>
    public string process
    {
        get
        {
            // Shows count over the config limit, as in 3/5; the count can exceed the limit, since
            // it is capped at maxLimit instead.
            return string.Format("{0}/{1}", this.count, this.config.limit);
        }
    }

    /// <summary>
    /// 最大值
    /// </summary>
    public int maxLimit
    {
        get
        {
            // Hard cap of 100, applied on load and in addCount; resetCount and startEvent use
            // config.limit instead.
            return 100;
        }
    }

    public override void initialize()
    {
        base.initialize();

        this.updateTimeObject = new UpdateTimeObject();
        this.updateTimeObject.name = "EndlessChapterEnergyData";
        this.updateTimeObject.startEvent += this.startEvent;
    }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();

        this.updateTimeObject.start(true);
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        this.count = DictionaryConvert.intValue(parameters, "count");
        // A cached count above maxLimit is cut down to it: 150 loads as 100.
        this.count = Mathf.Min(this.maxLimit, this.count);

        this.updateTimeObject.targetTime = DictionaryConvert.intValue(parameters, "targetTime");
    }

    /// <summary>
    /// 增加代芯
    /// </summary>
    /// <param name="count"></param>
    public void addCount(int count)
    {
        this.count += count;
        // Adding 30 to 90 stores 100 and raises resourceReachLimitEvent; onChangeCountEvent is
        // raised on every call, even if the count did not change.
        if (this.count > this.maxLimit)
        {
            this.count = this.maxLimit;
            if (this.resourceReachLimitEvent != null)
            {
                this.resourceReachLimitEvent();
            }
        }

        if (this.onChangeCountEvent != null)
        {
            this.onChangeCountEvent();
        }
    }

    /// <summary>
    /// 重置代芯
    /// </summary>
    public void resetCount()
    {
        this.count = this.config.limit;
        if (this.onChangeCountEvent != null)
        {
            this.onChangeCountEvent();
        }
    }

    /// <summary>
    /// 消耗代芯
    /// </summary>
    /// <returns></returns>
    public bool expendCount()
    {
        // At 0 nothing changes and no event is raised; the caller gets false.
        if (this.count == 0)
        {
            return false;
        }

        this.count--;
        if (this.onChangeCountEvent != null)
        {
            this.onChangeCountEvent();
        }

        return true;
    }

    public override Dictionary<string, object> toCacheData()
    {
        this.cacheData["count"] = this.count;
        this.cacheData["targetTime"] = this.updateTimeObject.targetTime;

        // Returns cacheData itself without calling base.toCacheData.
        return this.cacheData;
    }

    private void startEvent()
    {
        // Raises the count to at least config.limit but never lowers it: with limit 5, a count of
        // 2 becomes 5 and 8 stays 8.
        this.count = Mathf.Max(this.config.limit, this.count);

        if (this.onChangeCountEvent != null)
        {
            this.onChangeCountEvent();
        }
    }
}
