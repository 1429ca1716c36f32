/// <summary>
/// 定时刷新：每 refreshDay 天的零点，或每周 weekDay 的零点刷新一次
/// </summary>
public class UpdateTimeObject
{
    public string name;

    /// <summary>
    /// 下次刷新的时间戳
    /// </summary>
    public int targetTime;

    /// <summary>
    /// 刷新间隔天数，0 视为每天
    /// </summary>
    public int refreshDay;

    /// <summary>
    /// 每周刷新日：1 周一 … 7 周日，0 表示按天刷新
    /// </summary>
    public int weekDay;

    /// <summary>
    /// 进入新周期
    /// </summary>
    public event OnCustomAction startEvent;

    /// <summary>
    /// 每次检查
    /// </summary>
    public event OnCustomAction updateEvent;

    /// <summary>
    /// 检查时进入了新周期
    /// </summary>
    public event OnCustomAction updateTrueEvent;

    /// <summary>
    /// 距离下次刷新的秒数
    /// </summary>
    public int remainTime
    {
        get { return targetTime - NTPManger.Instance.time; }
    }

    /// <summary>
    /// 开始新周期：定下次刷新时间，notify 为真时发出 startEvent
    /// </summary>
    public void start(bool notify)
    {
        startAt(NTPManger.Instance.time, notify);
    }

    /// <summary>
    /// 按每周刷新日定下次刷新时间
    /// </summary>
    public void startByWeekDay()
    {
        targetTime = nextWeekDayTime(NTPManger.Instance.time);
    }

    /// <summary>
    /// 按网络时间检查，到刷新时间时开始新周期并返回真
    /// </summary>
    public bool updateByNtpTime(int ntpTime)
    {
        bool refreshed = false;
        if (ntpTime >= targetTime)
        {
            startAt(ntpTime, true);
            refreshed = true;
        }
        if (updateEvent != null)
        {
            updateEvent();
        }
        if (refreshed && updateTrueEvent != null)
        {
            updateTrueEvent();
        }
        return refreshed;
    }

    private void startAt(int now, bool notify)
    {
        if (weekDay != 0)
        {
            targetTime = nextWeekDayTime(now);
        }
        else
        {
            int days = refreshDay > 0 ? refreshDay : 1;
            targetTime = NTPManger.GetNextZeroTime(now) + (days - 1) * 86400;
        }
        if (notify && startEvent != null)
        {
            startEvent();
        }
    }

    private int nextWeekDayTime(int now)
    {
        int day = NTPManger.GetLocalDay(now) + 1;
        // 1970-1-1 是周四
        for (int i = 0; i < 7 && (day % 7 + 7 + 3) % 7 + 1 != weekDay; i++)
        {
            day++;
        }
        return day * 86400 - CommonConfig.TimeZone * 3600;
    }
}
