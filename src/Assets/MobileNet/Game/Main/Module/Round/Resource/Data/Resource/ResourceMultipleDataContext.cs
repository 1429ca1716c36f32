/// <summary>
/// 道具加成
/// </summary>
public class ResourceMultipleData
{
    public const int Gold = 1; //金币
    public const int Speedup = 2;

    public double expireTime
    {
        get;
        private set;
    }
    public bool expireChanged
    {
        get;
        private set;
    }
    public double remainTime;
    //剩余时间上限
    public double remainUpperLimitTime;
    public bool isExpired;
    //是否永久生效
    public bool isPerpetual;
    //类型
    public int type;
    public string module;
    //倍数
    private float _multiple;

    public event OnExpireChange onExpireChange;

    public event OnExpireOver onExpireOver;

    public float multiple
    {
        get
        {
            // Outside its active period the bonus gives a neutral factor of 1. A perpetual bonus
            // always returns the stored value.
            if (isPerpetual || !isExpired)
            {
                return _multiple;
            }
            else
            {
                return 1f;
            }
        }
        set
        {
            _multiple = value;
        }
    }

    public ResourceMultipleData()
    {
        // A new bonus starts expired, so multiple returns 1 until a remaining time is set or
        // isPerpetual is set.
        isExpired = true;
    }

    /// <summary>
    /// Subtracts dt from remainTime. When it reaches zero or below, the bonus expires and
    /// onExpireOver fires; later calls skip expired bonuses. This path neither updates
    /// expireChanged nor raises onExpireChange.
    /// </summary>
    public void update(float dt)
    {
        if (isPerpetual)
        {
            return;
        }
        if (!isExpired)
        {
            remainTime -= dt;
            if(remainTime <= 0)
            {
                isExpired = true;
                if (onExpireOver != null) onExpireOver(this);
            }
        }
    }

    /// <summary>
    /// time is an absolute moment on the NTP clock and is turned into a remaining duration.
    /// setRemainTime() then recomputes expireTime, so a capped duration moves it earlier.
    /// </summary>
    public void setExpireTime(double time)
    {
        double currentTime = NTPManger.Instance.doubleTime;
        this.expireTime = time;
        setRemainTime(expireTime - currentTime);
    }

    public void addRemainTime(double time)
    {
        // Adds to the current remainTime. A result of zero or less expires the bonus.
        setRemainTime(remainTime + time);
    }
    //设置剩余时间
    public void setRemainTime(double time)
    {
        // Records the previous expiry state so that expireChanged can report a switch.
        bool expired = isExpired;
        double currentTime = NTPManger.Instance.doubleTime;
        if (time <= 0)
        {
            expireTime = currentTime;
            remainTime = 0;
            isExpired = true;
        }
        else
        {
            if (remainUpperLimitTime > 0)
            {
                // With an upper limit of 3600, a request for 5000 stores 3600. A limit of 0 or
                // less means no cap.
                time = Mathd.Min(time, remainUpperLimitTime);
            }
            remainTime = time;
            expireTime = currentTime + remainTime;
            isExpired = false;
        }
        expireChanged = isExpired != expired;
        // onExpireChange fires on every call. Listeners check expireChanged to see whether the
        // expiry state actually switched.
        if (onExpireChange != null) onExpireChange(this);
    }
}
