/*
 * Singleton that picks ad networks by the `Global.isChinaUser` flag. It builds one `AdNetwork` for
 * each key in `adsKeys` (a test network plus one regional network), initialises each, and
 * re-raises their four events through its own events. It then starts ad requests on every
 * placement. Show calls go only to the network stored under `_type`, and they set
 * `AdsUtils.PlayAds` whether or not the show succeeded. Pause, resume and destruction are passed
 * on to every network, and the static tracking helpers report ad views and shows for the current
 * user to `ChannelManager`.
 */
using GameSDK;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdsManager : SingletonData<AdsManager>
{
    /// <summary>
    /// Must equal one of the non-test keys in `adsKeys`, or `currentNetwork` finds no entry; both
    /// properties branch on the same flag, so they stay paired.
    /// </summary>
    protected virtual string defaultType
    {
        get
        { 
            if (!Global.Instance.isChinaUser)
            {
                return AdvertisersName.Mopub;
            }
            else
            {
                return AdvertisersName.BUAd;
            }
        }
    }
    protected virtual string[] adsKeys
    {
        get
        {
            if (!Global.Instance.isChinaUser)
            {
                return new string[] { AdvertisersName.Test, AdvertisersName.Mopub };
            }
            else
            {
                return new string[] { AdvertisersName.Test, AdvertisersName.BUAd };
            }
        }
    }
    private string _type;
    private Dictionary<string, AdNetwork> _adNetworks;

    /// <summary>
    /// Returns null when `_type` has no entry in `_adNetworks`.
    /// </summary>
    public AdNetwork currentNetwork
    {
        get
        {
            return GetCacheData(_type);
        }
    }

    /// <summary>
    /// Dereferences `currentNetwork` and its rewarded placement without null checks, so both must
    /// exist before this is read.
    /// </summary>
    public bool HasRewardedVideoAd
    {
        get
        {
            return currentNetwork.rewardedVideoAd.HasVideoAd;
        }
    }

    public event OnRequestAdResult requestAdResultEvent;
    public event OnRequestAdTimeout requestAdTimeoutEvent;
    public event OnPlayAdResult playAdResultEvent;
    public event OnPlayAdEndResult playAdEndResultEvent;

    /// <summary>
    /// Private relays subscribed to every network in `OnInit`; they forward each network event to
    /// this manager's subscribers.
    /// </summary>
    private void OnRequestAdResult(string adScene, string adClickButton, AdsType type, bool result)
    {
        if (requestAdResultEvent != null)
        {
            requestAdResultEvent(adScene, adClickButton, type, result);
        }
    }

    protected void OnRequestAdTimeout(AdsType type)
    {
        if (requestAdTimeoutEvent != null)
        {
            requestAdTimeoutEvent(type);
        }
    }

    private void OnPlayAdResult(string adScene, string adClickButton, AdsType type, bool result)
    {
        if (playAdResultEvent != null)
        {
            playAdResultEvent(adScene, adClickButton, type, result);
        }
    }

    private void OnplayAdEndResult(bool result)
    {
        if (playAdEndResultEvent != null)
        {
            playAdEndResultEvent(result);
        }
    }

    /// <summary>
    /// Finalizer, run by the garbage collector. It calls `OnDestroy` on each network, which clears
    /// their events and their placements' timers.
    /// </summary>
    ~AdsManager()
    {
        foreach (var obj in _adNetworks)
        {
            obj.Value.OnDestroy();
        }
    }

    /// <summary>
    /// `_type` is fixed before the networks exist. A key matching no branch leaves `network` null
    /// and is skipped. The indexer assignment means a repeated key replaces the earlier network.
    /// </summary>
    protected override void OnInit()
    {
        _type = defaultType;
        _adNetworks = new Dictionary<string, AdNetwork>();
        foreach (var obj in adsKeys)
        {
            AdNetwork network = null;
            if (obj == AdvertisersName.Test)
            {
                network = new AdTestNetwork();
            }
            else if (obj == AdvertisersName.Mopub)
            {
                network = new AdMopub();
            }
           else if (obj == AdvertisersName.BUAd)
            {
                network = new AdBUD();
            }
            if (network != null)
            {
                network.InitData();
                network.requestAdResultEvent += OnRequestAdResult;
                network.requestAdTimeoutEvent += OnRequestAdTimeout;
                network.playAdResultEvent += OnPlayAdResult;
                network.playAdEndResultEvent += OnplayAdEndResult;
                _adNetworks[obj] = network;
            }
        }
        // Requests start only after every network is registered and subscribed, so results raised
        // synchronously (as the test placements do) already reach the manager's events.
        ScheduleRequestVideoAd();
    }

    public AdNetwork GetCacheData(string type)
    {
        return DictionaryConvert.objectValue(_adNetworks, type, null);
    }

    private void ScheduleRequestVideoAd()
    {
        foreach (var obj in _adNetworks)
        {
            obj.Value.ScheduleRequestVideoAd();
        }
    }

    /// <summary>
    /// Returns false when there is no current network, or when the network refuses because the
    /// placement is missing or already showing. `PlayAds` is set in every case.
    /// </summary>
    public bool ShowInterstitialAd(string adScene, string adClickButton, Action<bool> resultCallback = null)
    {
        bool success = false;
        AdNetwork network = currentNetwork;
        if (network != null)
        {
            success = network.ShowVideoAd(adScene, adClickButton, AdsType.InterstitialAd, resultCallback);
        }
        AdsUtils.PlayAds = true;
        return success;
    }

    /// <summary>
    /// Same flow as `ShowInterstitialAd` but for the rewarded placement; `resultCallback` is held
    /// by the network until a play result or a timeout.
    /// </summary>
    public bool ShowRewardedVideoAd(string adScene, string adClickButton, Action<bool> resultCallback = null)
    {
        bool success = false;
        AdNetwork network = currentNetwork;
        if (network != null)
        {
            success = network.ShowVideoAd(adScene, adClickButton, AdsType.RewardVideo, resultCallback);
        }
        AdsUtils.PlayAds = true;
        return success;
    }

    /// <summary>
    /// Does nothing without base user data; otherwise it reports a view with a fixed
    /// "rewarded_video" type, USD currency and the player's level from `UserDataHandler`.
    /// </summary>
    public static void TrackingAds(int chapterId, string adScene)
    {
        var userData = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData;
        
        if (userData == null)
        {
            return;
        }

        ChannelManager.Instance.TrackingAdView(userData.userId, "rewarded_video", "USD", chapterId, adScene, DataHandler<UserDataHandler>.Instance.GameUserData.userLevel);

    }

    /// <summary>
    /// Same guard as `TrackingAds`, but reports a show without currency or level.
    /// </summary>
    public static void TrackingShowAds(int chapterId, string adScene)
    {
        var userData = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData;

        if (userData == null)
        {
            return;
        }

        ChannelManager.Instance.TrackingAdShow(userData.userId, "rewarded_video", chapterId, adScene);

    }

    /// <summary>
    /// Forwarded to every network, not only the current one.
    /// </summary>
    public void onPause()
    {
        foreach (var obj in _adNetworks)
        {
            obj.Value.onPause();
        }
    }

    public void onResume()
    {
        foreach (var obj in _adNetworks)
        {
            obj.Value.onResume();
        }
    }

    public void onAppLovinEventReceived(string ev)
    {
    }
}
