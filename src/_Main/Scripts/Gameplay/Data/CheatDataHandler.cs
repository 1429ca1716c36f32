/*
 * Detects two kinds of cheating and stores the verdict in the "cheat" user table. checkCheat caps
 * each tracked resource by days since registration and, on any excess, sets cheatLevel to
 * CheatForever. checkTimeCheat compares the latest recovery time recorded by recordMethod with
 * network time and sets a timed or permanent cheatMidLevel with a release time. Every state change
 * goes through updateValue, which writes _userData and saves at once. unlock clears the timed
 * state, and reloadInit also clears the permanent level.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// CheatLevel1 and CheatLevel2 are the escalation steps of checkTimeCheat. CheatLevel2 also caps
/// its penalty multiplier, and CheatForever marks a permanent state.
/// </summary>
public class CheatLevel
{
    public const int CheatNone = 0;

    public const int CheatLevel1 = 1;

    public const int CheatLevel2 = 2;

    public const int CheatForever = 999;
}

/// <summary>
/// id is the ResourceDataHandler resource id, count the one-year cap, and counts maps a day
/// threshold to the cap for players registered at most that many days.
/// </summary>
public class CheatResourceObject
{
    public int id { get; private set; }

    public string name { get; private set; }

    public double count { get; private set; }

    public Dictionary<int,double> counts { get; private set; }

    public CheatResourceObject(int id, string name, double count, Dictionary<int, double> counts)
    {
        this.id = id;
        this.name = name;
        this.count = count;
        this.counts = counts;
    }
}

public class CheatDataHandler : DataHandler<CheatDataHandler>
{
    #region ConstKeys
    public const string CheatMethodByEnergy = "能量回复";
    public const string CheatMethodbByChest = "宝箱回复";
    //能量、宝箱在比网络时间晚一小时以上的时间回复过，视为调过本地时间
    public const int CheatTimeError = 3600;
    #endregion

    /// <summary>
    /// When false, both checks return immediately.
    /// </summary>
    public bool canCheackCheat = true;
    private ExtendList<CheatResourceObject> _cheatResourceObjs;
    public string cheatResourceName = string.Empty;

    /// <summary>
    /// Persisted under the key "cheatLevel4"; any positive value stops both checks.
    /// </summary>
    public int cheatLevel;
    public int cheatMidLevel;
    /// <summary>
    /// Network time in seconds at which the timed state set by checkTimeCheat ends.
    /// </summary>
    public double cheatReloadTime;
    /// <summary>
    /// Shared by both checks, so a resource detection also advances the time-cheat escalation.
    /// </summary>
    private int _cheatCount;
    public string method = string.Empty;
    public int methodTime = 0;

    public int uploadErrorCount = 0;
    private int _cheatCheckCount = 0;

    protected override void OnInit()
    {
        _tableName = "cheat";
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        // The key differs from the field name and must match the keys written in checkCheat and
        // reloadInit.
        cheatLevel = DictionaryConvert.intValue(_userData, "cheatLevel4");
        cheatMidLevel = DictionaryConvert.intValue(_userData, "cheatMidLevel");
        cheatReloadTime = DictionaryConvert.doubleValue(_userData, "cheatReloadTime");
        method = DictionaryConvert.stringValue(_userData, "method");
        methodTime = DictionaryConvert.intValue(_userData, "methodTime");
        _cheatCount = DictionaryConvert.intValue(_userData, "cheatCount");
        uploadErrorCount = DictionaryConvert.intValue(_userData, "uploadErrorCount");
        cheatResourceName = DictionaryConvert.stringValue(_userData, "cheatResourceName");
    }

    public void updateValue(string key, object value)
    {
        // Saves on every call, so a sequence of updates saves once per key.
        _userData[key] = value;
        SaveCacheData();
    }

    public override void SaveCacheData()
    {
        base.SaveCacheData();
    }

    /// <summary>
    /// 资源作弊检测 (Global 每120秒): 资源超过注册以来正常游戏能囤到的数量时永久封禁
    /// </summary>
    public void checkCheat()
    {
        // Needs valid network time because the day count below is derived from it.
        if (!canCheackCheat || cheatLevel > 0 || !NTPManger.Instance.isEffective)
        {
            return;
        }
        // Thresholds are built once, on the first check that gets this far.
        if (_cheatResourceObjs == null)
        {
            //注册天数以内(counts)与一年(count)能拿到的最多数量
            _cheatResourceObjs = new ExtendList<CheatResourceObject>();
            _cheatResourceObjs.Add(new CheatResourceObject(1, "金币", 1e10, new Dictionary<int, double>() { { 1, 1e7 }, { 7, 1e8 }, { 30, 1e9 } }));
            _cheatResourceObjs.Add(new CheatResourceObject(2, "宝石", 1e8, new Dictionary<int, double>() { { 1, 1e5 }, { 7, 1e6 }, { 30, 1e7 } }));
            _cheatResourceObjs.Add(new CheatResourceObject(3, "能量", 1e6, new Dictionary<int, double>() { { 1, 1e3 }, { 7, 1e4 }, { 30, 1e5 } }));
            _cheatResourceObjs.Add(new CheatResourceObject(4, "玄铁", 1e9, new Dictionary<int, double>() { { 1, 1e6 }, { 7, 1e7 }, { 30, 1e8 } }));
            _cheatResourceObjs.Add(new CheatResourceObject(6, "悟性", 1e8, new Dictionary<int, double>() { { 1, 1e5 }, { 7, 1e6 }, { 30, 1e7 } }));
            _cheatResourceObjs.Add(new CheatResourceObject(7, "荣誉值", 1e8, new Dictionary<int, double>() { { 1, 1e5 }, { 7, 1e6 }, { 30, 1e7 } }));
            _cheatResourceObjs.Add(new CheatResourceObject(8, "白银钥匙", 1e6, new Dictionary<int, double>() { { 1, 1e3 }, { 7, 1e4 }, { 30, 1e5 } }));
            _cheatResourceObjs.Add(new CheatResourceObject(9, "黄金钥匙", 1e6, new Dictionary<int, double>() { { 1, 1e3 }, { 7, 1e4 }, { 30, 1e5 } }));
            _cheatResourceObjs.Add(new CheatResourceObject(10, "陨铁", 1e8, new Dictionary<int, double>() { { 1, 1e5 }, { 7, 1e6 }, { 30, 1e7 } }));
        }
        int registerTime = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.registerTime;
        // Days since registration, counting the first day as 1; e.g. 100000 seconds gives
        // 100000/86400 = 1, plus 1 = day 2. Negative spans clamp to day 1.
        int day = Math.Max(0, NTPManger.Instance.time - registerTime) / 86400 + 1;
        Dictionary<string, double> parameters = new Dictionary<string, double>();
        foreach (CheatResourceObject item in _cheatResourceObjs)
        {
            parameters[item.name] = DataHandler<ResourceDataHandler>.Instance.GetCacheData(item.id).count;
        }
        // Reset so that only excesses found in this pass are reported.
        cheatResourceName = string.Empty;
        foreach (CheatResourceObject item in _cheatResourceObjs)
        {
            checkCheatResource(item, parameters, day);
        }
        if (cheatResourceName.Length == 0)
        {
            return;
        }
        // Incremented once per detection however many resources exceed their caps.
        _cheatCount++;
        cheatLevel = CheatLevel.CheatForever;
        updateValue("cheatCount", _cheatCount);
        updateValue("cheatResourceName", cheatResourceName);
        updateValue("cheatLevel4", cheatLevel);
    }

    /// <summary>
    /// 注册第 day 天的资源上限: 不少于 day 天的最小一档 (counts), 都不够时为一年的数量 (count)
    /// </summary>
    private void checkCheatResource(CheatResourceObject item, Dictionary<string, double> parameters, int day)
    {
        // Example for gold on day 5: keys 7 and 30 qualify and the lower cap 1e8 wins. On day 31
        // no key qualifies, so the yearly 1e10 applies.
        double count = parameters[item.name];
        double limit = item.count;
        foreach (KeyValuePair<int, double> pair in item.counts)
        {
            if (day <= pair.Key && pair.Value < limit)
            {
                limit = pair.Value;
            }
        }
        if (count <= limit)
        {
            return;
        }
        // Several offending resources are joined with newlines into one string.
        if (cheatResourceName.Length > 0)
        {
            cheatResourceName += "\n";
        }
        cheatResourceName += string.Format("{0}:{1}", item.name, ObjectConvert.toMPString(count, 999));
    }

    public void recordMethod(string method, int time)
    {
        // Keeps only the latest recovery time, so methodTime never moves backwards.
        if (methodTime < time)
        {
            methodTime = time;
            this.method = method;
            updateValue("methodTime", methodTime);
            updateValue("method", this.method);
            UnityEngine.Debug.Log("method " + method);
            UnityEngine.Debug.Log("methodTime " + time);
        }
    }

    /// <summary>
    /// 本地时间作弊检测 (Global 每秒, 网络时间有效时)
    /// </summary>
    public void updateCheatTime()
    {
        if (!canCheackCheat || cheatLevel > 0 || cheatMidLevel > 0)
        {
            return;
        }
        checkTimeCheat();
    }

    /// <summary>
    /// 能量、宝箱在比网络时间晚的时间回复过 (recordMethod): 调快本地时间拿了回复又调回来。
    /// 面壁时长为调快的时长(第二次加倍), 第三次起永久
    /// </summary>
    public void checkTimeCheat()
    {
        int time = NTPManger.Instance.time;
        // Tolerates up to CheatTimeError seconds of lead. For example, methodTime 1000 seconds
        // ahead of network time passes, while 5000 triggers.
        if (methodTime - time <= CheatTimeError)
        {
            return;
        }
        uploadError();
        _cheatCount++;
        // Detections 1 and 2 give levels 1 and 2; from the third on the level is CheatForever.
        cheatMidLevel = _cheatCount > CheatLevel.CheatLevel2 ? CheatLevel.CheatForever : _cheatCount;
        // The penalty equals the lead times the level, capped at 2. A 7200-second lead gives time
        // + 7200 at level 1 and time + 14400 at level 2 or CheatForever.
        cheatReloadTime = time + (double)(methodTime - time) * Math.Min(cheatMidLevel, CheatLevel.CheatLevel2);
        updateValue("cheatCount", _cheatCount);
        updateValue("cheatMidLevel", cheatMidLevel);
        updateValue("cheatReloadTime", cheatReloadTime);
    }

    public bool checkZNSHAIsJCJHAHSCheat() { return false;}

    /// <summary>
    /// Clearing methodTime stops the same recorded recovery from tripping checkTimeCheat again.
    /// cheatLevel and _cheatCount are left as they are.
    /// </summary>
    public void unlock()
    {
        cheatMidLevel = 0;
        method = string.Empty;
        methodTime = 0;
        cheatReloadTime = 0f;
        updateValue("cheatMidLevel", cheatMidLevel);
        updateValue("cheatReloadTime", cheatReloadTime);
        updateValue("method", method);
        updateValue("methodTime", methodTime);
    }

    /// <summary>
    /// Also lifts the permanent resource ban, then clears the timed state through unlock.
    /// </summary>
    public void reloadInit()
    {
        cheatLevel = CheatLevel.CheatNone;
        updateValue("cheatLevel4", cheatLevel);
        unlock();
    }

    public void uploadError()
    {
        // Logs at most four times in total: counts 0 to 3 each log and increment, and the
        // persisted count stops it afterwards.
        if (uploadErrorCount <= 3)
        {
            uploadErrorCount++;
            updateValue("uploadErrorCount", uploadErrorCount);
            UnityEngine.Debug.LogErrorFormat("时间错误: 本地时间:{0}, 服务器时间:{1}, 本地时间:{2}, 误差值:{3}", DataTimeConvert.greenwichTimestamp(DateTime.UtcNow), NTPManger.Instance.time, DateTime.UtcNow, NTPManger.Instance._networkOffset);
        }
    }
}
