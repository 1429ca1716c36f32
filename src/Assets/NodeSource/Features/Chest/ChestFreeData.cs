/*
 * Free-open allowance for a chest. ChestFreeConfig gives the limit, an ads flag and a refresh day
 * count, and ChestFreeData tracks how many free opens remain against that limit. An
 * UpdateTimeObject created in initialize carries the refresh target time, and its startEvent
 * refills count to at least the limit. Every count change raises onChangeCountEvent, and
 * toCacheData saves count and targetTime.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestFreeConfig
{
    public int limit        { get; private set; }
    public bool viewAds         { get; private set; }
    public int refreshDay   { get; private set; }
    public ChestFreeConfig()
    {
    }
    /// <summary>
    /// Each field falls back to 0 or false when it is missing from the free section.
    /// </summary>
    public ChestFreeConfig(Dictionary<string, object> parameters)
    {
        this.limit = DictionaryConvert.intValue(parameters, "limit", 0);
        this.viewAds = DictionaryConvert.boolValue(parameters, "viewAds", false);
        this.refreshDay = DictionaryConvert.intValue(parameters, "refreshDay", 0);
    }
}

public class ChestFreeData : UnitSimpleData<ChestFreeConfig>
{
    public int count                { get; private set; }
    public int remainTime {
        get {
            return this.updateTimeObject.remainTime;
        }
    }
    public UpdateTimeObject updateTimeObject { get; private set; }
    public event OnCustomAction onChangeCountEvent;
    public bool isCountEnough
    {
        get
        {
            return this.count > 0;
        }
    }
    public string process
    {
        get
        {
            // Shows the remaining count over the limit, for example "2/3" with count 2 and limit
            // 3.
            return string.Format("{0}/{1}", this.count, this.config.limit);
        }
    }
    public override void initialize() {
        base.initialize();
        this.updateTimeObject = new UpdateTimeObject();
        this.updateTimeObject.name = "ChestFreeData";
        this.updateTimeObject.startEvent += this.startEvent;
    }
    protected override void reloadDataByConfig() {
        base.reloadDataByConfig();
        this.updateTimeObject.refreshDay = this.config.refreshDay;
        this.updateTimeObject.start(true);
    }
    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        this.count = DictionaryConvert.intValue(parameters, "count", 0);
        // A saved count above the configured limit is cut down to the limit, so 5 saved with limit
        // 3 loads as 3.
        this.count = Mathf.Min(this.config.limit, this.count);
        this.updateTimeObject.refreshDay = this.config.refreshDay;
        this.updateTimeObject.targetTime = DictionaryConvert.intValue(parameters, "targetTime", 0);
    }

    /// <summary>
    /// count is not capped here, so it can exceed limit until the next data reload clamps it.
    /// </summary>
    public void addCount(int count)
    {
        this.count += count;
        if (this.onChangeCountEvent != null)
        {
            this.onChangeCountEvent();
        }
    }
    public void resetCount()
    {
        this.count = this.config.limit;
        if (this.onChangeCountEvent != null)
        {
            this.onChangeCountEvent();
        }
    }
    public bool expendCount()
    {
        // Returns false without firing the event when nothing is left; otherwise it spends one
        // free open.
        if(this.count == 0)
        {
            return false;
        }
        this.count -= 1;
        if (this.onChangeCountEvent != null)
        {
            this.onChangeCountEvent();
        }
        return true;
    }

    public override Dictionary<string, object> toCacheData() {
        this.cacheData["count"] = this.count;
        this.cacheData["targetTime"] = this.updateTimeObject.targetTime;
        // Returns its own cacheData directly without calling the base toCacheData.
        return this.cacheData;
    }

    private void startEvent()
    {
        // Max rather than assignment keeps any count already above limit: with limit 3, a count of
        // 5 stays 5 and a count of 1 becomes 3.
        this.count = Mathf.Max(this.config.limit, this.count);
        if (this.onChangeCountEvent != null)
        {
            this.onChangeCountEvent();
        }
    }
}
