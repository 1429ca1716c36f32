/*
 * Holds the player's base profile from the userBase table in a GameBaseUserData and runs login.
 * LoginStart reloads stored data, then registers a new player when no userId is stored or
 * otherwise finishes login. Register wipes and reloads game data, writes a fresh profile and calls
 * LoginEnd. Profile changes, Facebook login included, write fields into the raw user data, reload
 * GameBaseUserData from it and save. LoginEnd and FacebookLogin both start the avatar flow through
 * UserAvatarDataHander.UpdateUserAvatar.
 */
using System;
using System.Collections.Generic;
using GameSDK;
using GameLib.NotificationCenter;
using GamePurchasing;
using UnityEngine;

public sealed class UserBaseDataHandler : DataHandler<UserBaseDataHandler>
{
    /// <summary>
    /// Stored as platformIdKey for Facebook logins; UserAvatarDataHander compares the profile's key
    /// against it.
    /// </summary>
    public static string FacebookIdKey = "facebookId";

    private GameBaseUserData _gameBaseUserData;
    /// <summary>
    /// Stays true until a profile with a userId is loaded or login ends; LoginStart registers a new
    /// player while it is true.
    /// </summary>
    private bool _isNullData = true;
    private bool _finishLogin;

    public string LoginPlatformId;
    public string LoginPlatformKey;
    public string LoginPlatformUserName;

    public GameBaseUserData GameBaseUserData
    {
        get { return _gameBaseUserData; }
    }

    public bool IsNullData
    {
        get { return _isNullData; }
    }

    public bool FinishLogin
    {
        get { return _finishLogin; }
    }

    public string deviceId { get; private set; }
    public string imei { get; private set; }
    public string idfa { get; private set; }
    public string idfv { get; private set; }

    public event OnLoginEnd LoginEndEvent;
    public event OnFacebookLoginFail FacebookLoginFailEvent;
    public event OnFacebookLoginEnd FacebookLoginEndEvent;

    protected override void OnInit()
    {
        _tableName = "userBase";
        deviceId = ModuleManager.GenerateGlobalUniqueIdentifier();

        #region imei
        try
        {
            // Reads the IMEI of slot 0, then slot 1, through Android's TelephonyManager, and
            // stores "0" when both are empty. Any exception falls back to Unity's
            // deviceUniqueIdentifier.
            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject TelephonyManager = currentActivity.Call<AndroidJavaObject>("getSystemService", "phone");
            string imei0 = TelephonyManager.Call<string>("getImei", 0);
            string imei1 = TelephonyManager.Call<string>("getImei", 1);
            if (imei0 != null && imei0.Length > 0)
            {
                imei = imei0;
            }
            else if (imei1 != null && imei1.Length > 0)
            {
                imei = imei1;
            }
            else
            {
                imei = "0";
            }
        }
        catch (System.Exception)
        {
            imei = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        }
        #endregion

        UnityEngine.Debug.Log("imei.get:" + imei);
        UnityEngine.Debug.Log("imei:" + imei);
        UnityEngine.Debug.Log("idfa:" + idfa);
        UnityEngine.Debug.Log("idfv:" + idfv);
        UnityEngine.Debug.Log("this.deviceId:" + deviceId);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        _gameBaseUserData = new GameBaseUserData();
        _gameBaseUserData.ReloadData(_userData);

        // A profile without a show name gets a generated one, which is saved at once so it is kept
        // on the next load.
        if (_gameBaseUserData.showName == "" || _gameBaseUserData.showName == null)
        {
            _gameBaseUserData.initShowName();
            SaveCacheData();
        }

        if (string.IsNullOrEmpty(_gameBaseUserData.userId))
        {
            _isNullData = true;
        }
        else
        {
            _isNullData = false;
        }
    }

    public bool CheckFacebookBindSocial()
    {
        // Any non-empty stored platformId counts as bound.
        var userName = _userData.stringValue("platformId");
        return !string.IsNullOrEmpty(userName);
    }

    /// <summary>
    /// The profile is kept when caches are cleaned.
    /// </summary>
    public override void CleanCacheData()
    { }

    public override void RemoveDelegate()
    {
        LoginEndEvent = null;
        FacebookLoginFailEvent = null;
        FacebookLoginEndEvent = null;
    }

    public GameBaseUserData GetCacheData()
    {
        return _gameBaseUserData;
    }

    public override void SaveCacheData()
    {
        // Rebuilds the raw data from the profile object before the base save, replacing whatever
        // _userData held.
        _userData = _gameBaseUserData.toCacheData();
        base.SaveCacheData();
    }

    public void FacebookLogin(bool shareLogin, Dictionary<string, object> userData = null)
    {
        // No user data means the Facebook login failed; only the fail event fires.
        if (userData == null)
        {
            if (FacebookLoginFailEvent != null)
            {
                FacebookLoginFailEvent();
            }
            return;
        }
        var id = userData.stringValue("id");
        LoginPlatformId = id;
        LoginPlatformKey = FacebookIdKey;
        LoginPlatformUserName = userData.stringValue("name");
        if (!CommonConfig.IsProduction())
            Common.Log("FacebookLogin userInfo " + JsonParse.SerializeObject(userData));

        // Checked before platformId is written below, so binding is tracked only the first time
        // this player binds Facebook.
        if (!this.CheckFacebookBindSocial())
        {
            ChannelManager.Instance.TrackingBinding(this.GameBaseUserData.userId, "facebook");
        }

        _userData["platformIdKey"] = LoginPlatformKey;
        _userData["platformId"] = LoginPlatformId;
        _userData["userName"] = LoginPlatformUserName;
        _gameBaseUserData.ReloadData(_userData);
        SaveUserData();

        // 用户头像 
        this.LoadLocalAvatar();

        if (FacebookLoginEndEvent != null)
        {
            FacebookLoginEndEvent();
        }
    }

    public void LoginStart()
    {
        ReloadUserData();
        if (_isNullData)
        {
            Register();
        }
        else
        {
            LoginEnd();
        }
    }

    public void Register(string userName = null)
    {
        // 掉库 重新刷新用户数据
        ModuleManager.Instance.DropDB();
        ModuleManager.Instance.ReloadGameData();

        // The name falls back from the argument to the platform user name, and then to the
        // localized "Gourmet".
        if (string.IsNullOrEmpty(userName))
        {
            userName = LoginPlatformUserName;
        }
        if (string.IsNullOrEmpty(userName))
        {
            userName = Common.LocalizedStringForKey("Gourmet");
        }

        var mobileSettingInfo = JsonParse.DeserializeObject<List<object>>(CommonConfig.MobileRegionJson);
        // The country is the first entry of the mobile region list, or "none" when that entry is
        // absent.
        var country = mobileSettingInfo.stringValue(0);
        if (country == null)
        {
            country = "none";
        }
        var avatarId = "1";
        // Players who logged in through a platform start on avatar "0", the platform picture;
        // others start on "1".
        if (this.LoginPlatformId != null)
        {
            avatarId = "0";
        }
        var registerData = new Dictionary<string, object>()
        {
            {"userId",GenerateUserId()},
            {"userName",userName},
            {"country",country},
            {"avatar",avatarId},
            {"level",1},
            {"env",CommonConfig.env.ToString()},
            {"registerTime",NTPManger.Instance.time}
        };
        if (LoginPlatformKey != null)
        {
            registerData.Add("platformIdKey", LoginPlatformKey);
            registerData.Add("platformId", LoginPlatformId);
        }
        if (!CommonConfig.IsProduction())
            Common.Log("Register registerData " + JsonParse.SerializeObject(registerData));

        // The registration fields are merged into the existing data rather than replacing it.
        _userData.addEntriesFromDictionary(registerData);
        _gameBaseUserData.ReloadData(_userData);
        SaveUserData();

        LoginEnd();
    }

    public void LoginEnd()
    {
        _isNullData = false;
        _finishLogin = true;
        SingletonData<IAPManager>.Instance.SetApplicationUserName(this.GameBaseUserData.userId);
        // 用户头像 
        this.LoadLocalAvatar();

        // Facebook is logged in again only when the profile is bound and the manager reports a
        // login.
        if (CheckFacebookBindSocial() && FacebookManager.IsLoggedIn)
        {
            DataHandler<FacebookManager>.Instance.Login(false);
        }

        // 玩家登录时记录一次留存事件
        ChannelManager.Instance.TrackingRetentionEvent(this.GameBaseUserData.userId);
        if (LoginEndEvent != null)
        {
            LoginEndEvent();
        }
    }

    private string GenerateUserId()
    {
        // The MD5 is taken over a new unique identifier, the NTP time and a random index, all
        // concatenated.
        return StringConvert.MD5(ModuleManager.GenerateGlobalUniqueIdentifier() + NTPManger.Instance.time + IntConvert.toCCRandomIndex(999999));
    }

    public void UpdateAvatar(int avatarId)
    {
        _userData["avatar"] = avatarId;
        _gameBaseUserData.ReloadData(_userData);
        SaveUserData();
    }

    public void UpdateShowName(string showName)
    {
        _userData["showName"] = showName;
        // Marks the name as chosen by the player.
        _userData["modifiedShowName"] = true;
        _gameBaseUserData.ReloadData(_userData);
        SaveUserData();
    }

    public void updateUsedTime(double time)
    {
        var usedTime = _gameBaseUserData.usedTime;
        // Both totals grow by the same amount; for example, a usedTime of 100 plus a time of 5
        // becomes 105.
        _userData["usedTime"] = usedTime + time;

        _userData[CommonConfig.StatTestUsedTimeKey] = this._gameBaseUserData.testUsedTime + time;

        _gameBaseUserData.ReloadData(_userData);
        SaveUserData();
    }

    /// <summary>
    /// 加载玩家本地头像
    /// </summary>
    public void LoadLocalAvatar()
    {
        // Starts the avatar step machine; a flow already running is left alone because the setter
        // ignores an unchanged value.
        ConfigHandler<UserAvatarDataHander>.Instance.UpdateUserAvatar = true; 
    }

}
