/*
 * State machine for one ad slot. `status` moves from Init to Request in `RequestVideoAd`, then to
 * Success or Failed through `RequestAdWithResult`, which subclasses call from `DoRequestVideoAd`;
 * a play resets it to Init. `waitingForPlay` marks a show that waits for an ad: setting it posts a
 * NetworkLoading notification and starts a timeout timer, and clearing it undoes both. Failures
 * retry at once while a show waits, otherwise up to `_autoRetryCount` times after a delay; a
 * success while waiting shows the ad.
 */
using FairyGUI;
using GameLib.NotificationCenter;
using UnityEngine;

public class AdPlacement
{
    public AdsStatus status { get; protected set; }
    public AdsPlayStatus playStatus { get; protected set; }
    public AdsType type { get; protected set; }

    public string placementId { get; protected set; }

    public string adScene { get; protected set; }
    public string adClickButton { get; protected set; }

    /// <summary>
    /// Counts automatic retries since the last success; compared against `_autoRetryCount` (5),
    /// with each retry scheduled `_autoRetryDelay` (3) seconds later.
    /// </summary>
    protected int _currentRetryCount;
    protected int _autoRetryCount = 5;
    protected float _autoRetryDelay = 3.0f;

    /// <summary>
    /// Seconds a waiting show lasts before `RequestTimeOut` gives up.
    /// </summary>
    protected float _waitingDelay = 5.0f;

    private bool _waitingForPlay = false;
    /// <summary>
    /// The setter returns early on an unchanged value, so each loading-on notification and timer is
    /// paired with exactly one loading-off and removal.
    /// </summary>
    public bool waitingForPlay
    {
        get { return _waitingForPlay; }
        protected set
        {
            if (_waitingForPlay == value)
            {
                return;
            }
            _waitingForPlay = value;
            if (_waitingForPlay)
            {
                NotificationCenter.Default.Post("NetworkLoading", null, true);
                TimerManager.Instance.Add(_waitingDelay, 1, RequestTimeOut);
            }
            else
            {
                TimerManager.Instance.Remove(RequestTimeOut);
                NotificationCenter.Default.Post("NetworkLoading", null, false);
            }
        }
    }

    public event OnRequestAdResult requestAdResultEvent;
    public event OnRequestAdTimeout requestAdTimeoutEvent;
    public event OnPlayAdResult playAdResultEvent;

    public bool HasVideoAd
    {
        get
        {
            return status == AdsStatus.Success;
        }
    }

    public virtual void InitData(string placementId)
    {
        this.placementId = placementId;
        this.status = AdsStatus.Init;
    }

    /// <summary>
    /// Removes both pending timers so a delayed request or a timeout cannot fire after destruction.
    /// </summary>
    public virtual void OnDestroy()
    {
        requestAdResultEvent = null;
        requestAdTimeoutEvent = null;
        playAdResultEvent = null;
        Timers.inst.Remove(RequestVideoAd);
        TimerManager.Instance.Remove(RequestTimeOut);
    }

    // waitingPlay为yes, 则表示有视频播放请求,需要缓存下来
    public void ScheduleRequestVideoAd(float delay = 0.0f, bool waitingPlay = false)
    {
        // A request already in flight with a show waiting has nothing to add. Otherwise the
        // argument overwrites `waitingForPlay`, so passing false also cancels a pending wait.
        if (status == AdsStatus.Request && waitingForPlay)
        {
            return;
        }
        waitingForPlay = waitingPlay;
        // While a request is in flight only the waiting flag changes. Otherwise any delayed
        // request is cancelled, then a new one runs now (delay zero) or after `delay` seconds.
        if (status != AdsStatus.Request)
        {
            Timers.inst.Remove(RequestVideoAd);
            if (FloatConvert.isZero(delay))
            {
                RequestVideoAd();
            }
            else
            {
                Timers.inst.Add(delay, 1, RequestVideoAd);
            }
        }
    }

    private void RequestVideoAd(object param = null)
    {
        // Prevents a second request while one is in flight, for example a delayed timer firing
        // after an immediate request.
        if (status == AdsStatus.Request)
        {
            return;
        }
        Debug.Log("Request Ads, waitingPlay:" + waitingForPlay + " this.type: " + type);
        status = AdsStatus.Request;
        DoRequestVideoAd();
    }

    virtual protected void DoRequestVideoAd()
    { 
    }

    /// <summary>
    /// Status and retries are updated before the event is raised, so listeners see the new status.
    /// </summary>
    protected void RequestAdWithResult(bool success)
    {
        if (success)
        {
            RequestVideoAdSuccess();
        }
        else
        {
            RequestVideoAdFailed();
        }
        if (requestAdResultEvent != null)
        {
            requestAdResultEvent(adScene, adClickButton, type, success);
        }
    }

    private void RequestVideoAdSuccess(object param = null)
    {
        _currentRetryCount = 0;
        status = AdsStatus.Success;
        if (waitingForPlay)
        {
            waitingForPlay = false;
            if (HasVideoAd)
            {
                // Runs only after `waitingForPlay` is cleared, which removes the timeout and hides
                // the loading notification before the show.
                ShowVideoAd(adScene, adClickButton);
            }
        }
        Debug.Log("RequestVideoAdResultSuccess, type: " + type);
    }

    /// <summary>
    /// Example without a waiting show: the first failure raises the count to 1, the fifth to 5, and
    /// the sixth stops retrying. Only a success resets the count.
    /// </summary>
    private void RequestVideoAdFailed(object param = null)
    {
        status = AdsStatus.Failed;
        if (waitingForPlay)
        {
            // While a show waits, failures retry immediately with no limit, until a success or the
            // timeout clears the flag.
            ScheduleRequestVideoAd(0f, true);
        }
        else if (_autoRetryCount > _currentRetryCount)
        {
            _currentRetryCount++;
            ScheduleRequestVideoAd(_autoRetryDelay, false);
        }
        Debug.Log("RequestVideoAdResultFailed, type: " + type);
    }

    /// <summary>
    /// Timer callback that acts only if a show is still waiting. Clearing the flag removes the
    /// timer and hides loading before the timeout event fires.
    /// </summary>
    private void RequestTimeOut(object param = null)
    {
        Debug.Log("RequestTimeOut");
        if (waitingForPlay)
        {
            Debug.Log("RequestTimeOut, waitingForPlay: " + waitingForPlay);
            waitingForPlay = false;
            if (requestAdTimeoutEvent != null)
            {
                requestAdTimeoutEvent(type);
            }
        }
    }

    /// <summary>
    /// Reports a rewarded play result straight away through `PlayAdWithResult` and returns true.
    /// </summary>
    public bool ShowVideoAd(string adScene, string adClickButton)
    {
        PlayAdWithResult(true);
        return true;
    }

    virtual protected bool DoShowVideoAd()
    {
        return true;
    }

    virtual protected void ClearVideoAd()
    { 
    }

    /// <summary>
    /// Resetting status to Init means `HasVideoAd` stays false until a new request succeeds. Ad
    /// sound is stopped before listeners are told the result.
    /// </summary>
    protected void PlayAdWithResult(bool rewarded)
    {
        status = AdsStatus.Init;
        if (rewarded)
        {
            playStatus = AdsPlayStatus.Rewarded;
        }
        else
        {
            playStatus = AdsPlayStatus.Rejected;
        }
        GameSoundManager.stopAds();
        if (playAdResultEvent != null)
        {
            playAdResultEvent(adScene, adClickButton, type, rewarded);
        }
    }

    public virtual void onPause()
    {
    }

    public virtual void onResume()
    {
    }
}
