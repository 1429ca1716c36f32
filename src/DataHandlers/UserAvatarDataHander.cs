/*
 * Runs a step machine that makes a platform-bound player's avatar the platform picture, then loads
 * it and posts UpdateAvatarCompleteNotification. Turning UpdateUserAvatar on registers
 * UpdateUserAvatarStatus with the TimerManager at a 1.0 interval and runs it once. The timer tick
 * handles the Check steps, while the Step setter carries out the Do and Load steps. Results arrive
 * through PlatformGetUserPicture, WebUploadAvatarComplete and WebUpdateAvatarComplete, which call
 * CheckComplete only when the current step matches. Every UserAvatarData created here is kept in a
 * list, so textures can be released by token or all at once.
 */
using FairyGUI;
using System.Collections.Generic; 
using System.IO;
using UnityEngine;

// 步骤枚举
public enum UpdateUserAvatarStep
{
    // 无任何操作，初始化状态
    None = 0,
    // 检查平台头像有效
    CheckPlatformUserPictureStep = 1,
    // 平台头像有效下载中
    DoPlatformDownUserPictureStep = 2,
    // 检查用户头像上传状态
    CheckUserPictureUploadStep = 3,
    // 是否已经上传第三方头像
    DoUserPictureUploadStep = 4,
    // 上传完毕之后检查状态， 判断是否需要修改用户数据
    CheckCanUpdateAvatarStep = 5,
    // 执行更新用户数据
    DoUpdateAvatarStep = 6,
    // 加载用户头像
    LoadUserPictureStep = 7,
    // 重新加载用户头像
    RetryLoadUserPictureStep = 8,
    // 头像更换完毕
    HanderCompleteStep = 9
}

/// <summary>
/// Names of the notifications for finished avatar updates; of these, only
/// UpdateAvatarCompleteNotification is posted in this class.
/// </summary>
public class UserAvatarNotification
{
    // 更新用户头像完毕
    public static string UpdateAvatarCompleteNotification = "UpdateAvatarCompleteNotification";
    // 刷新好友头像
    public static string FriendAvatarCompleteNotification = "FriendAvatarCompleteNotification";
}

public class UserAvatarDataHander : ConfigHandler<UserAvatarDataHander>
{
    /// <summary>
    /// Avatar id meaning "use the platform picture". CheckCanUpdateAvatarStep switches any other id
    /// to this one, and the icon overload of LoadUserAvatarTexture loads only this id.
    /// </summary>
    public const string PlatformAvatarId = "0";
    /// <summary>
    /// Number of load attempts allowed before the flow gives up; see the load steps in the Step
    /// setter.
    /// </summary>
    private int _retryCount = 3;

    private bool _updateUserAvatar;
    /// <summary>
    /// Setting true starts the flow from CheckPlatformUserPictureStep; setting false removes the
    /// timer and resets Step to None. The equality guard ignores setting the current value again,
    /// so a running flow is not restarted.
    /// </summary>
    public bool UpdateUserAvatar
    {
        get { return _updateUserAvatar; }
        set
        {
            if (_updateUserAvatar == value)
            {
                return;
            } 
 
            _updateUserAvatar = value;
            if (_updateUserAvatar)
            {
                SingletonData<TimerManager>.Instance.Add(1.0f, -1, UpdateUserAvatarStatus);

                //起始状态
                Step = UpdateUserAvatarStep.CheckPlatformUserPictureStep;
                // Runs the first tick at once instead of waiting for the timer.
                UpdateUserAvatarStatus();
            }
            else
            {
                RemoveTimer(); 
                Step = UpdateUserAvatarStep.None;
            }
        }
    }

    private UpdateUserAvatarStep _step;
    /// <summary>
    /// Assigning a step runs its action immediately. _step is updated before the switch, so
    /// callbacks that fire synchronously see the new step and can advance it again inside this
    /// setter.
    /// </summary>
    private UpdateUserAvatarStep Step
    {
        get { return _step; }
        set
        {
            // Assigning the current step again is ignored, which is why retries alternate between
            // LoadUserPictureStep and RetryLoadUserPictureStep.
            if (_step == value)
            {
                return; 
            }

            _step = value;
            GameBaseUserData userData = DataHandler<UserBaseDataHandler>.Instance.GetCacheData();
            switch (_step)
            {
                case UpdateUserAvatarStep.DoPlatformDownUserPictureStep:
                    //下载第三方平台头像缓存
                    if (userData.platformIdKey == UserBaseDataHandler.FacebookIdKey)
                    {
                        DataHandler<FacebookManager>.Instance.GetUserPicture(userData.platformIdKey, userData.platformId);
                    }
                    else
                    {
                        UpdateUserAvatar = false;
                    } 
                    break;
                case UpdateUserAvatarStep.DoUserPictureUploadStep:
                    //上传头像 
                    WebUploadAvatarComplete(true);
                    break;
                case UpdateUserAvatarStep.DoUpdateAvatarStep:
                    //修改头像
                    DataHandler<UserBaseDataHandler>.Instance.UpdateAvatar(0);
                    WebUpdateAvatarComplete(true);
                    break;
                //加载玩家头像
                case UpdateUserAvatarStep.LoadUserPictureStep:
                case UpdateUserAvatarStep.RetryLoadUserPictureStep:
                    // Counts attempts across both load steps.
                    _currentCount += 1;
                    Common.Log("UpdateUserAvatarStatus 重新加载头像");
                    var id = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;
                    var avatar = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.avatar;
                    var data = LoadUserAvatarTexture(id, avatar);
                    data.AutoDelete = true; 
                    data.DoLoadAvatarTexture(results => {
                        var texture = results.objectValue("texture") as Texture2D;
                        if (texture != null)
                        {
                            Step = UpdateUserAvatarStep.HanderCompleteStep;
                        }
                        else
                        {
                            // With _currentCount starting at 0, attempts run at counts 1, 2 and 3
                            // (Load, Retry, Load). After the third failure, 3 < 3 is false and the
                            // flow completes without a texture.
                            if (_currentCount < _retryCount)
                            {
                                Step = _step == UpdateUserAvatarStep.LoadUserPictureStep ? UpdateUserAvatarStep.RetryLoadUserPictureStep : UpdateUserAvatarStep.LoadUserPictureStep;
                            }
                            else
                            {
                                Step = UpdateUserAvatarStep.HanderCompleteStep;
                            }
                        }
                    }); 

                    break;
                case UpdateUserAvatarStep.HanderCompleteStep:
                    // Turning the flow off removes the timer and sets Step to None before the
                    // notification is posted, so listeners see the handler idle.
                    UpdateUserAvatar = false;
                    GameLib.NotificationCenter.NotificationCenter.Default.Post(UserAvatarNotification.UpdateAvatarCompleteNotification, null, null);
                    break;
            }
        }
    }

    ~UserAvatarDataHander()
    {
        // The finalizer also drops the timer registration.
        RemoveTimer();
    }
     
    protected override void OnInit()
    {
        UpdateUserAvatar = false;
        Step = UpdateUserAvatarStep.None;
        _userAvatarDatas = new List<UserAvatarData>();
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
    }

    /// <summary>
    /// 平台头像缓存返回
    /// </summary>
    /// <param name="isComplete">是否下载完毕</param>
    public void PlatformGetUserPicture(bool isComplete)
    {
        // Callbacks that arrive in any other step are ignored; a failed download stops the flow.
        if (_step == UpdateUserAvatarStep.DoPlatformDownUserPictureStep)
        {
            if (isComplete)
            {
                CheckComplete();
            }
            else
            {
                UpdateUserAvatar = false;
            }
        }
    }

    /// <summary>
    /// 头像文件上传状态
    /// </summary>
    /// <param name="isComplete"></param>
    public void WebUploadAvatarComplete(bool isComplete)
    {
        if (_step == UpdateUserAvatarStep.DoUserPictureUploadStep)
        {
            if (isComplete)
            {
                CheckComplete();
            }
            else
            {
                UpdateUserAvatar = false;
            }
        }
    }

    /// <summary>
    /// 请求更新头像状
    /// </summary>
    /// <param name="isComplete"></param>
    public void WebUpdateAvatarComplete(bool isComplete)
    {
        if (_step == UpdateUserAvatarStep.DoUpdateAvatarStep)
        {
            if (isComplete)
            {
                CheckComplete();
            }
            else
            {
                // isComplete is false on this branch, so this turns the flow off.
                UpdateUserAvatar = isComplete;
            }
        }
    }
    /// <summary>
    /// 判断流程是否完成
    /// </summary>
    public void CheckComplete()
    {
        // Moves on only from the three Do steps, each to the step after it: download to upload
        // check, upload to update check, and update to loading.
        if (!UpdateUserAvatar)
        {
            return;
        }

        if (_step == UpdateUserAvatarStep.DoPlatformDownUserPictureStep)
        {
            Step = UpdateUserAvatarStep.CheckUserPictureUploadStep;
        }
        else if (_step == UpdateUserAvatarStep.DoUserPictureUploadStep)
        {
            Step = UpdateUserAvatarStep.CheckCanUpdateAvatarStep;
        }
        else if (_step == UpdateUserAvatarStep.DoUpdateAvatarStep)
        {
            Step = UpdateUserAvatarStep.LoadUserPictureStep;
        }
    } 
     

    public void CleanCacheData()
    {
        // Releases every tracked texture before forgetting the data objects.
        foreach (var v in _userAvatarDatas)
        { 
            v.RemoveAvatarTexture();
        }

        _userAvatarDatas.Clear();
    }

    void RemoveTimer()
    {
        SingletonData<TimerManager>.Instance.Remove(UpdateUserAvatarStatus);
    }

    private int _currentCount;
    void UpdateUserAvatarStatus(object param = null)
    {
        // Each tick first stops the flow when the player has no userId or is not bound to a
        // platform, then handles whichever Check step is current. Ticks during Do or Load steps do
        // nothing more and wait for callbacks.
        if (!UpdateUserAvatar)
            return;
        GameBaseUserData userBaseData = DataHandler<UserBaseDataHandler>.Instance.GetCacheData();
        if (string.IsNullOrEmpty(userBaseData.userId))
        {
            Common.Log("UpdateUserAvatarStatus 没有用户id");
            UpdateUserAvatar = false;
            return;
        }
        if (!userBaseData.LoginedBindPlatform)
        {
            Common.Log("UpdateUserAvatarStatus 没有绑定");
            UpdateUserAvatar = false;
            return;
        }
        Common.Log("UpdateUserAvatarStatus this.Step " + this.Step.ToString());
        // 检查社交平台头像缓存
        if (Step == UpdateUserAvatarStep.CheckPlatformUserPictureStep)
        {
            var platformAvatarPath = Global.Instance.GetPlatformAvatarPath(userBaseData.platformIdKey, userBaseData.platformId);
            Common.Log("UpdateUserAvatarStatus 社交头像路径 " + platformAvatarPath);
            // A platform picture missing from the texture cache must be downloaded before any
            // upload is considered.
            if (CacheManager.AddAvatarTexture(platformAvatarPath).Texture == null)
            {
                Common.Log("UpdateUserAvatarStatus 第三方没加载缓存， 正在加载第三方缓存");
                Step = UpdateUserAvatarStep.DoPlatformDownUserPictureStep;
            }
            else
            {
                Step = UpdateUserAvatarStep.CheckUserPictureUploadStep;
            }

            return;
        }
        // 检查是否要上传头像文件
        if (Step == UpdateUserAvatarStep.CheckUserPictureUploadStep)
        {
            var checkUserPictureUpload = false;
            // Facebook may report that the picture needs uploading. Separately, a missing local
            // avatar file for this user also forces the upload step.
            if (userBaseData.platformIdKey == UserBaseDataHandler.FacebookIdKey)
            {
                checkUserPictureUpload = DataHandler<FacebookManager>.Instance.IsNeedUploadUserPicture();
            }

            if (!checkUserPictureUpload)
            {
                bool avatarExists = Global.Instance.CheckUserAvatarExists(userBaseData.userId.toString());
                if (!avatarExists)
                {
                    checkUserPictureUpload = true;

                    Common.Log("UpdateUserAvatarStatus 本地头像不存在");
                }
            }

            if (checkUserPictureUpload)
            {
                Common.Log("UpdateUserAvatarStatus 上传头像");
                Step = UpdateUserAvatarStep.DoUserPictureUploadStep;
            }
            else
            {
                Step = UpdateUserAvatarStep.CheckCanUpdateAvatarStep;
            } 
            return;
        }

        if (Step == UpdateUserAvatarStep.CheckCanUpdateAvatarStep)
        {
            var userAvatarId = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.avatar;
            Common.Log("UpdateUserAvatarStatus 当前头像是 " + userAvatarId);
            // Any avatar other than "0" is switched to the platform avatar; one already at "0"
            // goes straight to loading.
            if (userAvatarId != PlatformAvatarId)
            {
                Common.Log("UpdateUserAvatarStatus 头像修改为第三方头像");
                Step = UpdateUserAvatarStep.DoUpdateAvatarStep;
                return;
            }
            else
            {
                //直接刷新UI
                Step = UpdateUserAvatarStep.LoadUserPictureStep;
            }
        }
    }

    #region UserAvatar
     
     
    #region Load/Add/Remove

    public UserAvatarData LoadUserAvatarTexture(GLoader icon, string userId, string avatarId)
    {
        // Only the platform avatar id is loaded; any other id returns null and nothing is tracked.
        if (avatarId == PlatformAvatarId)
        {
            return LoadUserAvatarTexture(userId, avatarId);
        }
        return null;
    }
     
    #region UserAvatar
    
    public UserAvatarData LoadUserAvatarTexture(string userId, string avatarId)
    {  
        var path = Global.Instance.GetUserAvatarPath(userId);
        var url = string.Empty; 
        if (!File.Exists(path))
        {
            url = DataHandler<FacebookManager>.Instance.LocalSavePlayerImgUrl;
            Common.Log("本地没有图片 网上拉取 url " + url); 
            return AddUserAvatarTexture(userId, avatarId, url, true, true);
        }
        else
        {
            Common.Log("本地有图片 读取本地图片"); 
            url = string.Format("file://{0}", path);
            return AddUserAvatarTexture(userId, avatarId, url, true, false);
        }
    } 
    #endregion
     
    public UserAvatarData LoadPlatformAvatarTexture(string platformKey, string platformId, string url)
    {
        return AddPlatformAvatarTexture(platformKey, platformId, url, true, true);
    }

    public UserAvatarData LoadPlatformAvatarTexture(string platformKey, string platformId)
    {
        // The local platform avatar path is passed as the url.
        var path = Global.Instance.GetPlatformAvatarPath(platformKey, platformId);
        return LoadPlatformAvatarTexture(platformKey, platformId, path);
    }
    #endregion

    private List<UserAvatarData> _userAvatarDatas;
    #region Add

    public UserAvatarData AddUserAvatarTexture(string userId, string avatarId, string url, bool saveCache = false, bool saveFile = false)
    {
        var data = new UserAvatarData();
        data.AddUserAvatarTexture(userId, avatarId, url, saveCache, saveFile);
        // Tracked so that CleanCacheData and the Remove methods can release the texture later.
        _userAvatarDatas.Add(data);
        return data;
    }
    public UserAvatarData AddPlatformAvatarTexture(string platformKey, string platformId, string url, bool saveCache = false, bool saveFile = false)
    {
        var data = new UserAvatarData();
        data.AddPlatformAvatarTexture(platformKey, platformId, url, saveCache, saveFile);
        _userAvatarDatas.Add(data);
        return data; 
    }
    #endregion
    #region Remove Texture 
      
    public void RemoveUserAvatarTexture(string userId, string avatarId)
    {
        // The token is the two ids joined with nothing between; for example, user "abc" with
        // avatar "0" gives "abc0". FindAll returns a new list, so removing entries from
        // _userAvatarDatas inside the loop is allowed.
        var token = string.Format("{0}{1}", userId, avatarId);
        var userAvatarDatas = _userAvatarDatas.FindAll(x => x.Token == token);
        if (userAvatarDatas != null)
        {
            foreach (var userAvatarData in userAvatarDatas)
            { 
                RemoveAvatarTextureCallBack(userAvatarData);
            }
        }
    }
    public void RemovePlatformAvatarTexture(string platformKey, string platformId)
    {
        var token = string.Format("{0}{1}", platformKey, platformId);
        var userAvatarDatas = _userAvatarDatas.FindAll(x => x.Token == token);
        if (userAvatarDatas != null)
        {
            foreach (var userAvatarData in userAvatarDatas)
            {
                RemoveAvatarTextureCallBack(userAvatarData);
            }
        }
    }

    public void RemoveAvatarTextureCallBack(UserAvatarData data)
    {
        // The texture is released before the entry leaves the list.
        data.RemoveAvatarTexture();
        _userAvatarDatas.Remove(data);
    }
    #endregion
    #endregion
}
