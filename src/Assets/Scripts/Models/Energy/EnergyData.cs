/*
 * Tracks a regenerating energy count against the config limit and a refresh deadline given in the
 * same units as ntpTime. Saved state is loaded by reloadDataByData, seeded by reloadDataByConfig
 * from resource cache entry 3, and written back by toCacheData. updateByNtpTime starts a timer
 * when the count is below the limit. When the deadline passes, it grants one unit plus one per
 * extra full period and returns true when the new state should be saved. addCount and expendCount
 * change the count directly and fire onChangeCountEvent.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnergyData : UnitSimpleData<EnergyConfig>
{
    public int currentCount { get; private set; }
    public int refreshTargetTime { get; private set; }
    public int refreshRemainTime { get; private set; }

    public int limitCount { get { return this.config.Limit; } }
    public int refreshTime { get { return this.config.RefreshTime; } }

    public string chargeCountKey = "chargeCount34";

    public event OnCustomAction onRefreshUpdateEvent;
    public event OnCustomAction onRefreshOverEvent;
    public event OnCustomAction onChangeCountEvent;
    public OnCustomAction resourceReachLimitEvent;

    public bool isCountEnough(int count = 1)
    {
        return this.currentCount >= count;
    }

    public string process
    {
        get
        {
            return string.Format("{0}/{1}", this.currentCount, this.limitCount);
        }
    }

    public int maxLimit
    {
        get
        {
            // addCount caps the count here, at 2000, while regeneration stops at limitCount, so
            // addCount can raise the count past limitCount.
            return 2000;
        }
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        this.currentCount = DictionaryConvert.intValue(parameters, "currentCount", 0);
        // A loaded count is capped at 1000, below the 2000 that addCount allows.
        this.currentCount = Mathf.Min(this.currentCount, 1000);
        this.refreshTargetTime = DictionaryConvert.intValue(parameters, "refreshTargetTime", 0);
    }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        // A negative stored count becomes 0; otherwise the larger of the stored count and config
        // Base wins, so Base 5 and a stored 2 give 5.
        int sqlCount = (int)DataHandler<ResourceDataHandler>.Instance.GetCacheData(3).count;
        if (sqlCount < 0)
        {
            this.currentCount = 0;
        }
        else
        {
            this.currentCount = Mathf.Max(this.config.Base, sqlCount);
        }
        this.refreshTargetTime = 0;
    }

    public void addCount(int count)
    {
        this.currentCount = this.currentCount + count;
        if (this.currentCount > this.maxLimit)
        {
            this.currentCount = this.maxLimit;
            resourceReachLimitEvent?.Invoke();
        }

        this.onChangeCountEvent?.Invoke();
    }

    public bool expendCount(int count)
    {
        // Fails without any change when the count cannot cover the cost; a count of 0 also fails a
        // cost of 0.
        if (this.currentCount == 0 || this.currentCount < count)
        {
            return false;
        }
        this.currentCount -= count;

        this.onChangeCountEvent?.Invoke();
        return true;
    }

    private void refreshUpdate()
    {
        this.onRefreshUpdateEvent?.Invoke();
    }

    private void refreshTurntableOver()
    {
        this.refreshRemainTime = 0;
        this.refreshTargetTime = 0;
        this.onRefreshUpdateEvent?.Invoke();
        this.onRefreshOverEvent?.Invoke();
    }

    /// <summary>
    /// ntpTime update check
    /// </summary>
    public bool updateByNtpTime(int ntpTime)
    {
        bool checkSave = false;
        // A target time of 0 means no timer is running; at or above the limit none is started and
        // nothing needs saving.
        if (this.refreshTargetTime == 0)//New Online To Here
        {
            if (this.currentCount >= this.limitCount)
            {
                return false;
            }
            this.refreshTargetTime = ntpTime + this.refreshTime;
            checkSave = true;
        }
        else if (this.currentCount >= this.limitCount)//over
        {
            this.refreshTurntableOver();
            return true;
        }

        if (ntpTime >= this.refreshTargetTime)
        {
            int growCount = 1;
            int offlineTime = ntpTime - this.refreshTargetTime;
            // Example: refreshTime 60, target 100 and ntpTime 250 give offlineTime 150 and
            // increaseCount 2, so 3 units are added up to limitCount; the remainder of 30 then
            // gives refreshRemainTime 30 and a new target of 280.
            int increaseCount = offlineTime / this.refreshTime;
            this.currentCount = Mathf.Min(this.limitCount, this.currentCount + growCount + increaseCount);
            // This clears the timer and fires both events before a new timer is set for a count
            // still below the limit.
            this.refreshTurntableOver();
            if(this.currentCount < this.limitCount)
            {
                offlineTime -= this.refreshTime * increaseCount;
                this.refreshRemainTime = this.refreshTime - offlineTime;
                this.refreshTargetTime = ntpTime + this.refreshRemainTime;
                this.refreshUpdate();
            }
            checkSave = true;
        }
        else
        {
            this.refreshRemainTime = this.refreshTargetTime - ntpTime;
            this.refreshUpdate();
        }
        return checkSave;
    }

    public override Dictionary<string, object> toCacheData()
    {
        this.cacheData["currentCount"] = this.currentCount;
        this.cacheData["refreshTargetTime"] = this.refreshTargetTime;
        return base.toCacheData();
    }
}
