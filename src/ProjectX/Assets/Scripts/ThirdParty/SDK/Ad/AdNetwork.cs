/*
 * Base for an ad provider. It holds placements keyed by `AdsType`, passes lifecycle calls
 * (destroy, schedule requests, pause, resume) on to each placement, and relays placement events
 * upward. Subclasses fill `placements` after the base `InitData` and subscribe the protected `On*`
 * methods to each placement. `ShowVideoAd` keeps one pending result callback, which
 * `SafeResultCallback` invokes once after a play result or a request timeout, together with
 * `playAdEndResultEvent`.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdNetwork
{
    public Dictionary<AdsType, AdPlacement> placements;

    /// <summary>
    /// Null when no placement is registered for that type.
    /// </summary>
    public AdPlacement interstitialAd => DictionaryConvert.objectValue(placements, AdsType.InterstitialAd, null);
    public AdPlacement rewardedVideoAd => DictionaryConvert.objectValue(placements, AdsType.RewardVideo, null);

    /// <summary>
    /// Must run before every other member, because they all iterate or read `placements`.
    /// </summary>
    public virtual void InitData()
    {
        placements = new Dictionary<AdsType, AdPlacement>();
    }

    /// <summary>
    /// Destroys each placement first, then drops all subscribers of this network.
    /// </summary>
    public virtual void OnDestroy()
    {
        foreach (var obj in placements)
        {
            obj.Value.OnDestroy();
        }
        requestAdResultEvent = null;
        requestAdTimeoutEvent = null;
        playAdResultEvent = null;
        playAdEndResultEvent = null;
    }

    public virtual void ScheduleRequestVideoAd()
    {
        foreach (var obj in placements)
        {
            obj.Value.ScheduleRequestVideoAd();
        }
    }

    public virtual void onPause()
    {
        foreach (var obj in placements)
        {
            obj.Value.onPause();
        }
    }

    public virtual void onResume()
    {
        foreach (var obj in placements)
        {
            obj.Value.onResume();
        }
    }

    /// <summary>
    /// Refuses when the placement is missing or currently in the Show state. A new callback
    /// replaces any earlier pending one without invoking it.
    /// </summary>
    public virtual bool ShowVideoAd(string adScene, string adClickButton, AdsType adsType = AdsType.RewardVideo, Action<bool> resultCallback = null)
    {
        AdPlacement placement = DictionaryConvert.objectValue(placements, adsType, null);
        if (placement == null || placement.playStatus == AdsPlayStatus.Show)
        {
            return false;
        }
        _resultCallback = resultCallback;
        return placement.ShowVideoAd(adScene, adClickButton);
    }

    public event OnRequestAdResult requestAdResultEvent;
    public event OnRequestAdTimeout requestAdTimeoutEvent;
    public event OnPlayAdResult playAdResultEvent;
    public event OnPlayAdEndResult playAdEndResultEvent;

    protected void OnRequestAdResult(string adScene, string adClickButton, AdsType type, bool result)
    {
        if (requestAdResultEvent != null)
        {
            requestAdResultEvent(adScene, adClickButton, type, result);
        }
    }

    /// <summary>
    /// A timeout counts as a failed play, so the pending callback receives false.
    /// </summary>
    protected void OnRequestAdTimeout(AdsType type)
    {
        if (requestAdTimeoutEvent != null)
        {
            requestAdTimeoutEvent(type);
        }
        SafeResultCallback(false);
    }

    protected void OnPlayAdResult(string adScene, string adClickButton, AdsType type, bool result)
    {
        if (playAdResultEvent != null)
        {
            playAdResultEvent(adScene, adClickButton, type, result);
        }
        SafeResultCallback(result);
    }

    /// <summary>
    /// Listener exceptions are logged as warnings and not rethrown. If `playAdEndResultEvent`
    /// throws, `_resultCallback` is not called and stays pending. The callback is cleared after
    /// use, so it fires at most once.
    /// </summary>
    protected void SafeResultCallback(bool result)
    {
        try
        {
            if (playAdEndResultEvent != null)
            {
                playAdEndResultEvent(result);
            }
            if (_resultCallback != null)
            {
                _resultCallback(result);
                _resultCallback = null;
            }
        }
        catch (Exception ex) { Debug.LogWarning("AdCallback: error > " + ex.Message); }
    }

    protected Action<bool> _resultCallback;
}
