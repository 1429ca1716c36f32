/*
 * Keeps one offset between a server timestamp and a device clock. The device clock is anchored to
 * UTC once and then advanced only by Time.realtimeSinceStartup, so later changes to the device
 * clock do not move it. One request runs at a time. A success sets the offset and isEffective, and
 * a failure leaves both unchanged, so until the first success the offset is zero. Static helpers
 * turn timestamps into local days and next midnights using CommonConfig.TimeZone hours.
 */
using System;
using UnityEngine;

/// <summary>
/// 网络时间：向时间服务器同步一次，之后以本机时钟推算当前时间（秒级时间戳）
/// </summary>
public class NTPManger
{
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// 服务器时间小于 1980-1-1 视为错误
    /// </summary>
    private const int MinServerTime = 315360000;

    /// <summary>
    /// 离开游戏超过该时长（秒）回来时重新同步
    /// </summary>
    public const int SynchronizeInterval = 3600;

    /// <summary>
    /// Created lazily on the first read of Instance, and the constructor anchors the device clock
    /// at that moment.
    /// </summary>
    private static NTPManger _instance;

    public static NTPManger Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NTPManger();
            }
            return _instance;
        }
    }

    public event Action synchronizeStartEvent;
    public event Action synchronizeSuccEvent;
    public event Action synchronizeFailEvent;

    /// <summary>
    /// 服务器时间与本机时间之差（秒）
    /// </summary>
    public double _networkOffset;

    /// <summary>
    /// 是否已与服务器同步
    /// </summary>
    public bool isEffective { get; private set; }

    /// <summary>
    /// Blocks a second request while one is in flight, and both result handlers clear it.
    /// </summary>
    private bool _synchronizing;

    private NTPHttpObject _httpObject;

    /// <summary>
    /// 游戏时钟为 0 时的本机时间戳
    /// </summary>
    private readonly double _deviceStartTime;

    private NTPManger()
    {
        // Subtracting the seconds already elapsed makes deviceTime equal the UTC timestamp at
        // construction, after which it grows with realtimeSinceStartup.
        _deviceStartTime = DataTimeConvert.greenwichTimestamp(DateTime.UtcNow) - Time.realtimeSinceStartup;
    }

    /// <summary>
    /// 本机时间戳（秒），随游戏时钟前进
    /// </summary>
    private double deviceTime
    {
        get { return _deviceStartTime + Time.realtimeSinceStartup; }
    }

    /// <summary>
    /// 当前时间戳（秒，含小数）
    /// </summary>
    public double doubleTime
    {
        get { return deviceTime + _networkOffset; }
    }

    /// <summary>
    /// 当前时间戳（秒）
    /// </summary>
    public int time
    {
        get { return (int)doubleTime; }
    }

    /// <summary>
    /// 当前 UTC 时间
    /// </summary>
    public DateTime NowTime
    {
        get { return Epoch.AddSeconds(doubleTime); }
    }

    /// <summary>
    /// 本机 UTC 时间
    /// </summary>
    public DateTime DeviceNowTime
    {
        get { return Epoch.AddSeconds(deviceTime); }
    }

    /// <summary>
    /// 下一个零点（按 CommonConfig.TimeZone）的时间戳
    /// </summary>
    public int ZeroTimeStamp
    {
        get { return GetNextZeroTime(time); }
    }

    /// <summary>
    /// now 之后的下一个零点（按 CommonConfig.TimeZone）
    /// </summary>
    public static int GetNextZeroTime(int now)
    {
        int zone = CommonConfig.TimeZone * 3600;
        // Example with TimeZone 8: now = 100000 gives local day 1, so the result is (1 + 1) *
        // 86400 - 28800 = 144000.
        return (GetLocalDay(now) + 1) * 86400 - zone;
    }

    /// <summary>
    /// now 所在的本地日（自 1970-1-1 起的天数）
    /// </summary>
    public static int GetLocalDay(int now)
    {
        int local = now + CommonConfig.TimeZone * 3600;
        // Math.Floor is used instead of integer division so that days just before 1970 local time
        // come out right: local = -3600 gives day -1, not 0.
        return (int)Math.Floor(local / 86400.0);
    }

    /// <summary>
    /// 尚未同步，或离开游戏 duration 秒超过同步间隔时，重新同步
    /// </summary>
    public void checkSynchronizeTime(int duration)
    {
        if (!isEffective || duration >= SynchronizeInterval)
        {
            synchronize();
        }
    }

    private void synchronize()
    {
        if (_synchronizing)
        {
            return;
        }
        _synchronizing = true;
        // Created and subscribed once, so repeated syncs do not add duplicate handlers, and
        // initialize runs before every request.
        if (_httpObject == null)
        {
            _httpObject = new NTPHttpObject();
            _httpObject.requestSuccEvent += onRequestSucc;
            _httpObject.requestFailEvent += onRequestFail;
        }
        _httpObject.initialize();
        if (synchronizeStartEvent != null)
        {
            synchronizeStartEvent();
        }
        _httpObject.request();
    }

    private void onRequestSucc(HttpObject<NTPResultObject> obj)
    {
        int serverTime = obj.resultObj.time;
        if (serverTime < MinServerTime)
        {
            // A timestamp below MinServerTime goes through the failure path, which clears
            // _synchronizing and keeps the old offset.
            onRequestFail(obj);
            return;
        }
        _synchronizing = false;
        // Example: serverTime 1000000 with deviceTime 999990.5 gives an offset of 9.5, so
        // doubleTime matches the server time now and then advances with the game clock.
        _networkOffset = serverTime - deviceTime;
        isEffective = true;
        if (synchronizeSuccEvent != null)
        {
            synchronizeSuccEvent();
        }
    }

    private void onRequestFail(HttpObject<NTPResultObject> obj)
    {
        _synchronizing = false;
        if (synchronizeFailEvent != null)
        {
            synchronizeFailEvent();
        }
    }
}
