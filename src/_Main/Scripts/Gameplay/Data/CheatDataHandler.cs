using System;
using System.Collections.Generic;

public class CheatLevel
{
    public const int CheatNone = 0;

    public const int CheatLevel1 = 1;

    public const int CheatLevel2 = 2;

    public const int CheatForever = 999;
}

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
    #endregion

    public bool canCheackCheat = true;
    private ExtendList<CheatResourceObject> _cheatResourceObjs;
    public string cheatResourceName = string.Empty;

    public int cheatLevel;
    public int cheatMidLevel;
    public double cheatReloadTime;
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
        _userData[key] = value;
        SaveCacheData();
    }

    public override void SaveCacheData()
    {
        base.SaveCacheData();
    }

    public void checkCheat() { }

    private void checkCheatResource(CheatResourceObject item, Dictionary<string, double> parameters, int day) { }

    public void recordMethod(string method, int time)
    {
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

    public void updateCheatTime() { }

    public void checkTimeCheat() { }

    public bool checkZNSHAIsJCJHAHSCheat() { return false;}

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

    public void reloadInit()
    {
        cheatLevel = CheatLevel.CheatNone;
        updateValue("cheatLevel4", cheatLevel);
        unlock();
    }

    public void uploadError()
    {
        if (uploadErrorCount <= 3)
        {
            uploadErrorCount++;
            updateValue("uploadErrorCount", uploadErrorCount);
            UnityEngine.Debug.LogErrorFormat("时间错误: 本地时间:{0}, 服务器时间:{1}, 本地时间:{2}, 误差值:{3}", DataTimeConvert.greenwichTimestamp(DateTime.UtcNow), NTPManger.Instance.time, DateTime.UtcNow, NTPManger.Instance._networkOffset);
        }
    }
}
