/*
 * Wraps the Facebook Unity SDK for login, the player profile, friend lists and app invites, and
 * keeps friends and sent invites in the "facebook" user-data table. Login initializes the SDK if
 * needed and, on success, starts graph queries. SetPlayerInfo, SetFriends, SetInvitableFriends and
 * SetAppRequests take those results in. Sent invites go AppRequest → AppRequestCallback →
 * SyncRequest → AddRequest. Received invites go SetAppRequests → CheckInviteRequests →
 * CompleteRequest → DeleteAppRequest. Each chain handles one item at a time behind a guard field
 * or a re-call from its completion handler. Player and friend avatars are downloaded and written
 * to local PNG files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using System.Globalization;
using GameHTTP;


public delegate void OnFacebookLoginSuccess();

public delegate void OnFacebookLoginFail();

public delegate void OnFacebookGetPlayerInfoResult(Dictionary<string, object> userData);

public delegate void OnFacebookAppRequestResult(FacebookRequestData facebookRequestData);

public delegate void OnMyFriendsUpdate();

public class FacebookManager : DataHandler<FacebookManager>
{
    /// <summary>
    /// Read permissions asked for by FB.LogInWithReadPermissions in PromptForLogin.
    /// </summary>
    private static List<string> FacebookPerms = new List<string> { "public_profile", "email",};

    public const string RequestTypeInvite = "invite";

    /// <summary>
    /// Largest number of friend ids that SyncFriends puts into one batch.
    /// </summary>
    public const int SyncFriendLimit = 50;

    public string Username = "";

    /// <summary>
    /// Starts as "unknown", and SetPlayerInfo falls back to the same value when the profile has no
    /// "email".
    /// </summary>
    public string Email = "unknown";

    /// <summary>
    /// Picture URL from the latest profile or TestLogin. It stays null until one of them runs,
    /// which IsNeedUploadUserPicture and GetUserPicture both check.
    /// </summary>
    public string PlayerImgUrl;

    /// <summary>
    /// Last picture URL persisted under "LocalSavePlayerImgUrl". It is compared with PlayerImgUrl
    /// to tell whether the picture changed.
    /// </summary>
    public string LocalSavePlayerImgUrl;

    public event OnFacebookLoginSuccess LoginSuccessEvent = null;

    public event OnFacebookLoginFail LoginFailEvent = null;

    public event OnFacebookGetPlayerInfoResult GetPlayerInfoResultEvent = null;
    
    public event OnFacebookAppRequestResult AppRequestResultEvent = null;

    public event OnMyFriendsUpdate MyFriendsUpdateEvent = null;

    /// <summary>
    /// Friends keyed by Facebook id. They are rebuilt from the stored "friends" dictionary on load
    /// and merged by SetFriends.
    /// </summary>
    private Dictionary<string, FacebookFriendData> _myFriends;

    /// <summary>
    /// Invitable friends, searched linearly by Token. The list is cleared on each successful login
    /// and is not written to the user data.
    /// </summary>
    public List<FacebookInvitableFriendData> _invitableFriends;

    /// <summary>
    /// Texture cache keyed by URL for LoadAvatarFromURL. GetInvitableFriendAvatar also reads it,
    /// using a token as the key.
    /// </summary>
    private Dictionary<string, Texture> _avatarTextures;

    /// <summary>
    /// Invites this player sent, keyed by request id, mirrored in the stored "requests" dictionary
    /// with a per-entry synced state.
    /// </summary>
    public Dictionary<string, FacebookRequestData> _requestDatas;

    /// <summary>
    /// Invites received, rebuilt from scratch by each SetAppRequests call. Entries are removed as
    /// their graph deletions finish.
    /// </summary>
    public Dictionary<string, FacebookRequestData> _receiveDatas;

    /// <summary>
    /// Non-null while an FB.AppRequest dialog is pending. It makes further AppRequest calls return
    /// at once, and every branch of AppRequestCallback clears it.
    /// </summary>
    private FacebookRequestData _requestingData;

    /// <summary>
    /// Non-null while one received request is being deleted, so only one deletion runs at a time.
    /// </summary>
    private FacebookRequestData _deletingData;

    /// <summary>
    /// Set by Login and passed on to every UserBaseDataHandler.FacebookLogin call made later in the
    /// flow.
    /// </summary>
    private bool _isFacebookShareLogin;
    
    public static bool IsLoggedIn => FB.IsLoggedIn;

    public static bool IsInitialized => FB.IsInitialized;

    /// <summary>
    /// The &amp;&amp; short-circuit keeps the access token from being read while logged out.
    /// </summary>
    public static bool HavePublishActions => FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains ("publish_actions");

    public Dictionary<string, FacebookFriendData> MyFriends
    {
        get
        {
            return this._myFriends;
        }
    }

    /// <summary>
    /// The collections are created before ReloadUserData because OnLoadUserData clears and fills
    /// them. The table name and DB save type are set first so loading uses the right store.
    /// </summary>
    protected override void OnInit()
    {
        this._myFriends = new Dictionary<string, FacebookFriendData>();
        this._invitableFriends = new List<FacebookInvitableFriendData>();
        this._avatarTextures = new Dictionary<string, Texture>();
        this._dataSaveType = DataSaveType.DB;
        this._requestDatas = new Dictionary<string, FacebookRequestData>();
        this._receiveDatas = new Dictionary<string, FacebookRequestData>();
        this._tableName = "facebook";

        _isFacebookShareLogin = false;
        
        ReloadUserData();
    }

    /// <summary>
    /// Replaces the user data with an empty dictionary and saves it, which drops stored friends,
    /// sent requests and the saved picture URL. It then reloads from that empty data and resets the
    /// share-login flag.
    /// </summary>
    public void ClearFacebookUserData()
    {
        _userData = new Dictionary<string, object>();
        _isFacebookShareLogin = false;
        SaveUserData();

        ReloadUserData();
    }

    /// <summary>
    /// Drops every subscriber of all five events at once, so listeners must subscribe again
    /// afterward.
    /// </summary>
    public override void RemoveDelegate()
    {
        this.LoginSuccessEvent = null;
        this.LoginFailEvent = null;
        this.GetPlayerInfoResultEvent = null;
        this.AppRequestResultEvent = null;
        this.MyFriendsUpdateEvent = null;
    }

    /// <summary>
    /// Rebuilds friends and sent requests from the stored dictionaries by parsing each entry
    /// through its Reload. Dictionary.Add throws if two stored entries parse to the same id.
    /// Invitable friends and received requests are left alone.
    /// </summary>
    protected override void OnLoadUserData()
    {
        this._myFriends.Clear();
        this._requestDatas.Clear();
        Dictionary<string, object> friends = GetFriends();
        foreach (var item in friends)
        {
            Dictionary<string, object> userData = item.Value.toDictionary();
            FacebookFriendData friendData = new FacebookFriendData();
            friendData.Reload(userData);
            this._myFriends.Add(friendData.Id, friendData);
        }

        foreach (var item in GetRequests())
        {
            Dictionary<string, object> userData = item.Value.toDictionary();
            FacebookRequestData facebookRequestData = new FacebookRequestData();
            facebookRequestData.Reload(userData);
            this._requestDatas.Add(facebookRequestData.RequestId, facebookRequestData);
        }
        
        LocalSavePlayerImgUrl = this.GetUserDataString("LocalSavePlayerImgUrl");

        if (!CommonConfig.IsProduction())
        {
            Common.Log("Facebook OnLoadUserData friendlists " + JsonParse.SerializeObject(friends));
        }
    }

    /// <summary>
    /// Returns the stored "friends" dictionary. On first use it creates an empty one and registers
    /// it under "friends". Callers write entries into the result and then pass it to SetUserData.
    /// </summary>
    private Dictionary<string, object> GetFriends()
    {
        Dictionary<string, object> friends = this._userData.dictionaryValue("friends");
        if (friends == null)
        {
            friends = new Dictionary<string, object>();
            SetUserData("friends", friends);
        }

        if (!CommonConfig.IsProduction())
        {
            Common.Log("GetFriends " + JsonParse.SerializeObject(friends));
        }
        return friends;
    }

    /// <summary>
    /// Same lazy creation for "requests". AppRequestCallback and AddRequestHandler write into the
    /// returned dictionary before calling SaveUserData.
    /// </summary>
    private Dictionary<string, object> GetRequests()
    {
        Dictionary<string, object> requests = this._userData.dictionaryValue("requests");
        if (requests == null)
        {
            requests = new Dictionary<string, object>();
            SetUserData("requests", requests);
        }
        return requests;
    }

    /// <summary>
    /// Fires the SDK app-activation call, initializing the SDK first when needed. No login is
    /// attempted here.
    /// </summary>
    public void InitOrActivate()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            FB.Init(() =>
            {
                FB.ActivateApp();
            }, OnHideUnity);
        }
    }
    
    public void Logout()
    {
	    FB.LogOut();
    }
    
    /// <summary>
    /// The flag is stored before branching, so both the FB.Init path and the direct path carry it
    /// through to OnLoginComplete.
    /// </summary>
    public void Login(bool isFacebookShareLogin = false)
    {
        _isFacebookShareLogin = isFacebookShareLogin;
        if (!FB.IsInitialized)
        {
            FB.Init(this.OnInitComplete, this.OnHideUnity);
        }
        else
        {
            this.PromptForLogin();
        }
    }

    /// <summary>
    /// Init callback for the Login path. It activates the app and then continues into the login
    /// prompt.
    /// </summary>
    private void OnInitComplete()
    {
        FB.ActivateApp ();
        this.PromptForLogin();
    }

    public void OnHideUnity(bool isGameShown)
    {
        Common.Log(string.Format("Success Response: OnHideUnity Called {0}\n", isGameShown));
        Common.Log("Is game shown: " + isGameShown);
    }

    /// <summary>
    /// With an existing session, OnLoginComplete is called directly with a null result because no
    /// login dialog ran. Otherwise the SDK calls it back with the dialog result.
    /// </summary>
    private void PromptForLogin()
    {
        if (FB.IsLoggedIn)
        {
            Common.Log("Facebook 已经登录了，处理登录");
            this.OnLoginComplete(null);
        }
        else
        {
            Common.Log("申请授权登录");
            FB.LogInWithReadPermissions(FacebookPerms, this.OnLoginComplete);
        }
    }

    /// <summary>
    /// On success it raises LoginSuccessEvent, empties the invitable list so the new query starts
    /// clean, and starts four graph queries. On failure it logs details only for a real,
    /// non-cancelled result, raises LoginFailEvent, and still reports to UserBaseDataHandler
    /// without profile data.
    /// </summary>
    private void OnLoginComplete(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            Common.Log("登录成功 获取用户信息");
            this.LoginSuccessEvent?.Invoke();
            this._invitableFriends.Clear();
            FBGraph.GetPlayerInfo();
            FBGraph.GetFriends();
            FBGraph.GetInvitableFriends ();
            FBGraph.GetAppRequests();
        }
        else
        {
            Common.Log("登录失败");
            if (result != null && !result.Cancelled)
            {
                Debug.LogWarningFormat("Facebook Login Failed, Error: {0}, RawResult: {1}", result.Error != null ? result.Error : string.Empty, result.RawResult != null ? result.RawResult : string.Empty);
            }

            if (this.LoginFailEvent != null)
            {
                this.LoginFailEvent();
            }
            DataHandler<UserBaseDataHandler>.Instance.FacebookLogin(_isFacebookShareLogin);
        }
    }

    /// <summary>
    /// Takes the profile dictionary. With data, it sets the name, email and picture URL and hands
    /// the dictionary to FacebookLogin. With null, FacebookLogin gets no profile.
    /// GetPlayerInfoResultEvent fires in both cases and receives null in the second.
    /// </summary>
    public void SetPlayerInfo(Dictionary<string, object> userData)
    {
        if (userData != null)
        {
            this.Username = userData.stringValue("name");
            this.Email = userData.stringValue("email", "unknown");
            if (!CommonConfig.IsProduction())
            {
                Common.Log("SetPlayerInfo json " + JsonParse.SerializeObject(userData));
            }
            PlayerImgUrl = GraphUtil.DeserializePictureURL(userData);
            DataHandler<UserBaseDataHandler>.Instance.FacebookLogin(_isFacebookShareLogin, userData);
        } else
        {
            DataHandler<UserBaseDataHandler>.Instance.FacebookLogin(_isFacebookShareLogin);
        }
        if (this.GetPlayerInfoResultEvent != null)
        {
            this.GetPlayerInfoResultEvent(userData);
        }
    }

    /// <summary>
    /// Simulates a login without the SDK using a fixed profile. It saves that profile's picture
    /// URL, reports to UserBaseDataHandler and listeners, then parses a canned one-friend response
    /// and passes its "data" list to SetFriends.
    /// </summary>
    public void TestLogin()
    {
        string id = "1000000000000001";
        string name = "Test Player";
        string playerImgUrl = "https://cdn.example/avatar/test-player.jpg";
        Dictionary<string, object> userData = new Dictionary<string, object>()
        {
            { "name", name },
            { "id", id},
            { "playerImgUrl", playerImgUrl},
        };
        this.PlayerImgUrl = playerImgUrl;
        this.SaveUploadUserPictureUrl();
        DataHandler<UserBaseDataHandler>.Instance.FacebookLogin(_isFacebookShareLogin, userData);
        if (this.GetPlayerInfoResultEvent != null)
        {
            this.GetPlayerInfoResultEvent(userData);
        }
        string friendsContent =
            "{\"data\":[{\"id\":\"1000000000000002\",\"name\":\"Test Friend\",\"picture\":{\"data\":{\"height\":320,\"is_silhouette\":true,\"url\":\"https:\\/\\/images.example\\/profilepic\\/test-friend.jpg\",\"width\":320}}}],\"paging\":{\"cursors\":{\"before\":\"CURSOR_PLACEHOLDER\",\"after\":\"CURSOR_PLACEHOLDER\"}},\"summary\":{\"total_count\":1}}";
        Dictionary<string, object> friendDic = JsonParse.DeserializeObject<Dictionary<string, object>>(friendsContent);
        Common.Log("friendDic " + JsonParse.SerializeObject(friendDic));
        List<object> friendDatas = (List<object>)friendDic.objectValue("data");
        this.SetFriends(friendDatas);
    }

    /// <summary>
    /// Refreshes the friend list only while a session exists; otherwise it does nothing.
    /// </summary>
    public void FBGraphGetFriends()
    {
        if (IsLoggedIn)
        {
            FBGraph.GetFriends();
        }
    }

    /// <summary>
    /// Loads the player's own avatar. When a local file exists, its path is used. Otherwise the URL
    /// falls back to PlayerImgUrl, or to LocalSavePlayerImgUrl while the profile URL is still null.
    /// </summary>
    public void GetUserPicture(string platformKey, string platformId)
    {
        bool hasPicture = Global.Instance.CheckPlatformAvatarExists(platformKey, platformId);
        string path = Global.Instance.GetPlatformAvatarPath(platformKey, platformId);
        if (!hasPicture)
        {
            Common.Log("本地没有社交 hasPicture ");
            //如果本地没有就用 PlayerImgUrl 没有PlayerImgUrl 就用之前的 url
            if (this.PlayerImgUrl == null)
            {
                path = LocalSavePlayerImgUrl;
            } else
            {
                path = this.PlayerImgUrl;
            }
        }
        Common.Log("facebook 下载URL  " + path);
        UserAvatarData avatarData = ConfigHandler<UserAvatarDataHander>.Instance.LoadPlatformAvatarTexture(platformKey, platformId, path);
        avatarData.AutoDelete = true;
        avatarData.DoLoadAvatarTexture((results) =>
        {
            Texture2D texture = results.objectValue("texture") as Texture2D;
            // Reports to the avatar handler whether a texture arrived.
            ConfigHandler<UserAvatarDataHander>.Instance.PlatformGetUserPicture(texture != null);
            if (texture != null)
            {
                // Only the logged-in player's own id is saved. The URL is recorded as saved and
                // the PNG is written under the game user id.
                if (DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.platformId == platformId)
                {
                    SaveUploadUserPictureUrl();
                    string userKey = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId.toString();
                    string localPath = Global.Instance.GetUserAvatarPath(userKey);
                    byte[] pngData = texture.EncodeToPNG();
                    Global.Instance.SaveAvatarImagePath(pngData, localPath);
                }
            }
        });
    }

    /// <summary>
    /// Downloads a friend's picture from its PictureUrl and saves the PNG under the friend's
    /// Facebook id. It then posts FriendAvatarCompleteNotification with that id, and does none of
    /// this when no texture arrives.
    /// </summary>
    public void GetFriendPicture(FacebookFriendData friendData)
    {
        string platformId = friendData.Id;
        UserAvatarData avatarData = ConfigHandler<UserAvatarDataHander>.Instance.LoadPlatformAvatarTexture(UserBaseDataHandler.FacebookIdKey, platformId, friendData.PictureUrl);
        avatarData.AutoDelete = true;
        avatarData.DoLoadAvatarTexture((results) =>
        {
            Texture2D texture = results.objectValue("texture") as Texture2D;
            if (texture != null)
            {
                string friendKey = platformId;
                string localPath = Global.Instance.GetUserAvatarPath(friendKey);
                byte[] pngData = texture.EncodeToPNG();
                Global.Instance.SaveAvatarImagePath(pngData, localPath);
                GameLib.NotificationCenter.NotificationCenter.Default.Post(UserAvatarNotification.FriendAvatarCompleteNotification, null, friendData.Id);
            }
        });
    }
    
    /// <summary>
    /// Merges a graph friend list. Unknown ids are created and added to both _myFriends and the
    /// stored dictionary. Known ids go through CheckUpdate and are rewritten only when changed.
    /// Storage is written only when something is new or changed, but MyFriendsUpdateEvent fires on
    /// every call.
    /// </summary>
    public void SetFriends(List<object> datas)
    {
        Dictionary<string, object> friendList = GetFriends();
        bool save = false;
        for (int i = 0; i < datas.Count; ++i)
        {
            Dictionary<string, object> userData = datas.dictionaryValue(i);
            FacebookFriendData friendData = GetFriendData(userData.stringValue("id"));
            if (friendData == null)
            {
                friendData = new FacebookFriendData();
                friendData.Reload(userData);
                this._myFriends.Add(friendData.Id, friendData);
                friendList[friendData.Id] = friendData.Data;
                save = true;
            } else
            {
                bool isChanged = friendData.CheckUpdate(userData);
                if (isChanged)
                {
                    friendList[friendData.Id] = friendData.Data;
                }
                // Once set, save stays true. For [new A, unchanged B], A sets it and B's false
                // does not reset it.
                if (!save)
                {
	                save = isChanged;
                }
            }
        }
        if (save)
        {
            SetUserData("friends", friendList);
        }
        if (this.MyFriendsUpdateEvent != null)
        {
            this.MyFriendsUpdateEvent();
        }
    }

    /// <summary>
    /// Returns uninvited friends in list order, capped at limit. With five uninvited, limit 3 gives
    /// the first three, and limit 5 or 8 gives all five. A negative limit makes GetRange throw.
    /// </summary>
    public List<FacebookInvitableFriendData> GetInvitableFriends(int limit)
    {
        List<FacebookInvitableFriendData> friends = _invitableFriends.FindAll(x => !x.Invited);
        if (limit >= friends.Count)
        {
            return friends;
        }

        return friends.GetRange(0, limit);
    }

    /// <summary>
    /// Same cap, filtered by a case-insensitive name prefix: "jo" matches "John" and "joanna". An
    /// empty pattern matches every name.
    /// </summary>
    public List<FacebookInvitableFriendData> GetSearchResultOfInvitableFriends(string searchPattern, int limit) {
		List<FacebookInvitableFriendData> friends = _invitableFriends.FindAll(x => x.Name.StartsWith(searchPattern, StringComparison.OrdinalIgnoreCase) && !x.Invited);
        if (limit >= friends.Count)
        {
            return friends;
        }

        return friends.GetRange(0, limit);
	}

    /// <summary>
    /// Linear scan returning the first entry whose Token equals the argument, or null.
    /// </summary>
    public FacebookInvitableFriendData GetInvitableFriendData(string token)
    {
        return _invitableFriends.Find(x => x.Token == token);
    }

    public Texture GetInvitableFriendAvatar(string token)
    {
        return _avatarTextures.objectValue(token);
    }
    
    /// <summary>
    /// Appends entries whose "id" matches no existing Token, so a repeated page adds no duplicates.
    /// Entries already present are not updated.
    /// </summary>
    public void SetInvitableFriends(List<object> datas)
    {
        for (int i = 0; i < datas.Count; ++i)
        {
            Dictionary<string, object> userData = datas.dictionaryValue(i);
            FacebookInvitableFriendData friendData = GetInvitableFriendData(userData.stringValue("id"));
            if (friendData == null)
            {
                friendData = new FacebookInvitableFriendData();
                friendData.Reload(userData);
                this._invitableFriends.Add(friendData);
            }
        }
    }

    /// <summary>
    /// A cache hit calls result at once. A miss downloads and caches by URL. A null download
    /// neither caches nor calls result, so the caller gets no callback on failure.
    /// </summary>
    public void LoadAvatarFromURL(string url, GetUserAvatarResult result)
    {
        Texture texture;
        if (_avatarTextures.TryGetValue(url, out texture))
        {
            result(texture);
            return;
        }

        GraphUtil.LoadImgFromURL(url, (obj) =>
        {
            if (obj == null)
            {
                return;
            }

            _avatarTextures[url] = obj;
            result(obj);
        });
    }

    /// <summary>
    /// Cases: no current URL gives false, since there is nothing to upload. No saved URL gives
    /// true. Saved "a" with current "b" gives true, and equal URLs give false.
    /// </summary>
    public bool IsNeedUploadUserPicture()
    {
        if (PlayerImgUrl == null)
        {
            return false;
        }
        if (LocalSavePlayerImgUrl == null)
        {
            return true;
        }
        if(!LocalSavePlayerImgUrl.Equals(PlayerImgUrl))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Marks the current URL as saved and writes it to user data. A null PlayerImgUrl leaves the
    /// old value in place.
    /// </summary>
    public void SaveUploadUserPictureUrl()
    {
        if (PlayerImgUrl == null)
        {
            return;
        }
        LocalSavePlayerImgUrl = PlayerImgUrl;
        SetUserData("LocalSavePlayerImgUrl", LocalSavePlayerImgUrl);
    }

    /// <summary>
    /// Replaces all received requests with the given list. An entry with an empty "data" payload
    /// gets no type and is pre-completed. GetReceiveRequests then skips it, but GetCompletedRequest
    /// can pick it for deletion.
    /// </summary>
    public void SetAppRequests(List<object> datas)
    {
        this._receiveDatas.Clear();
        foreach (object data in datas)
        {
            var userData = data.toDictionary();
            if (!CommonConfig.IsProduction())
            {
                Common.Log("SetAppRequests data " + JsonParse.SerializeObject(userData));
            }
            FacebookRequestData requestData = new FacebookRequestData();
            // Keeps the part before the first underscore: "123_456" becomes "123".
            // DeleteAppRequest joins it back with ToId.
            requestData.RequestId = userData.stringValue("id").Split('_')[0];
            requestData.FromId = userData.dictionaryValue("from").stringValue("id");
            requestData.ToId = userData.dictionaryValue("to").stringValue("id");
            string createdTime = userData.stringValue("created_time");
            // Parses created_time with a fixed pattern in the invariant culture. The result
            // becomes a whole-number timestamp via greenwichTimestampString.
            string greenwichTimestampString = DateTime.ParseExact(createdTime, "yyyy-MM-ddTHH:mm:ss+ffff", CultureInfo.InvariantCulture).greenwichTimestampString();
            requestData.RequestTime = double.Parse(greenwichTimestampString).toInt();
            string dataString = userData.stringValue("data");
            Common.Log("dataString " + dataString);
            if (string.IsNullOrEmpty(dataString))
            {
                requestData.RequestType = null;
                requestData.Completed = true;
            }
            else
            {
                // The payload is the JSON AppRequest sends as its data, and its "requestType"
                // becomes the type.
                Dictionary<string, object> appRequestData = JsonParse.DeserializeObject<Dictionary<string, object>>(dataString);
                requestData.RequestType = appRequestData.stringValue("requestType");
            }
            // Dictionary.Add throws on a repeated id, which stops the loop.
            this._receiveDatas.Add(requestData.RequestId, requestData);
            Debug.LogFormat("receive request with id:{0}", requestData.RequestId);
        }
    }

    /// <summary>
    /// Keeps requests with a non-empty type that matches exactly (case-sensitive) and that are not
    /// completed.
    /// </summary>
    public List<FacebookRequestData> GetReceiveRequests(string requestType)
    {
        List<FacebookRequestData> requestList = new List<FacebookRequestData>();
        foreach (var data in _receiveDatas)
        {
            FacebookRequestData requestData = data.Value;
            if (!string.IsNullOrEmpty(requestData.RequestType) && requestData.RequestType.Equals(requestType) && !requestData.Completed)
            {
                requestList.Add(requestData);
            }
        }
        return requestList;
    }

    public void CheckRequests()
    {
        CheckInviteRequests();
    }

    /// <summary>
    /// Requires a bound social account. It takes the first open invite's sender and gathers every
    /// open invite from that sender into one server call. For A(X), B(Y), C(X), it sends "A,C" from
    /// X; the handler's re-check then handles B.
    /// </summary>
    public void CheckInviteRequests()
    {
        if (!DataHandler<UserBaseDataHandler>.Instance.CheckFacebookBindSocial())
        {
            Common.Log("没有绑定");
            return;
        }

        List<FacebookRequestData> requestList = GetReceiveRequests(RequestTypeInvite);
        if (requestList.Count == 0)
        {
            Common.Log("没有请求");
            return;
        }

        FacebookRequestData firstRequestData = requestList.listObjectValue(0);
        List<string> requestIdList = new List<string>();

        for (int i = 0; i < requestList.Count; ++i)
        {
            FacebookRequestData requestData = requestList.listObjectValue(i);
            if (requestData.FromId.Equals(firstRequestData.FromId) && !requestData.Completed)
            {
                requestIdList.Add(requestData.RequestId);
            }
        }
        if (!CommonConfig.IsProduction())
        {
            Common.Log("请求ids " + JsonParse.SerializeObject(requestIdList));
        }
        this.CompleteRequest(requestIdList.ToCommaSeparateList(), firstRequestData.FromId, firstRequestData.ToId, firstRequestData.RequestType);
    }

    /// <summary>
    /// Sends the completion to the server with no busy indicator and no error popup.
    /// CompleteRequestHandler receives the reply.
    /// </summary>
    public void CompleteRequest(string requestId, string fromId, string toId, string requestType)
    {
        WebSocketRequest request = WebSocketRequest.CreateRequest("Friend", "completeRequest", this.CompleteRequestHandler);
        request.IndicatorType = ActivityIndicatorType.None;
        request.PopupType = ErrorPopupType.None;
        request.SetParams("platform", UserBaseDataHandler.FacebookIdKey);
        request.SetParams("requestId", requestId);
        request.SetParams("requestType", requestType);
        request.SetParams("fromId", fromId);
        request.SetParams("toId", toId);
        request.RequestStart();
    }

    /// <summary>
    /// On error, nothing is marked and nothing is retried. On success, it splits the comma-joined
    /// ids it sent, marks each completed, re-checks invites for the next sender, and starts
    /// deletions.
    /// </summary>
    private void CompleteRequestHandler(HTTPRequest request, HTTPMessage response)
    {
        if (response.ErrorCode != ErrorCodeDefine.NoError)
        {
            return;
        }

        string[] requestIds = request.Params.stringValue("requestId").Split(',');
        foreach (var requestId in requestIds)
        {
            this._receiveDatas[requestId].Completed = true;
        }
        
        this.CheckRequests();
        this.DeleteAppRequest();
    }

    /// <summary>
    /// First completed request in enumeration order, or null.
    /// </summary>
    public FacebookRequestData GetCompletedRequest()
    {
        FacebookRequestData deletingData = null;
        foreach (var data in _receiveDatas)
        {
            FacebookRequestData requestData = data.Value;
            if (requestData.Completed){
                deletingData = requestData;
                break;
            }
        }
        return deletingData;
    }

    /// <summary>
    /// Keeps one graph deletion in flight, returning if one is running or none is completed. The
    /// graph id rejoins the two parts: RequestId "123" and ToId "456" become "123_456".
    /// </summary>
    public void DeleteAppRequest()
    {
        if (_deletingData != null)
        {
            return;
        }
        _deletingData = GetCompletedRequest();
        if (_deletingData == null)
        {
            return;
        }
        FBGraph.DeleteAppRequest(string.Format("{0}_{1}", _deletingData.RequestId, _deletingData.ToId));
    }

    /// <summary>
    /// Completion step for a deletion: it drops the finished request, clears the guard and starts
    /// the next one. The chain ends when GetCompletedRequest returns null, and with no deletion
    /// pending it just tries to start one.
    /// </summary>
    public void DeletedAppRequest()
    {
        if (_deletingData != null)
        {
            _receiveDatas.Remove(_deletingData.RequestId);
            _deletingData = null;
        }

        DeleteAppRequest();
    }

    public FacebookFriendData GetFriendData(string facebookId)
    {
        return _myFriends.objectValue(facebookId);
    }

    /// <summary>
    /// Unsynced friend ids in enumeration order, capped the same way as GetInvitableFriends.
    /// </summary>
    public List<string> GetUnSyncFriends(int limit)
    {
        List<string> friendList = new List<string>();
        foreach (var data in _myFriends)
        {
            FacebookFriendData friendData = data.Value;
            if (!friendData.Synced)
            {
                friendList.Add(friendData.Id);
            }
        }
        if (limit >= friendList.Count)
        {
            return friendList;
        }

        return friendList.GetRange(0, limit);
    }

    /// <summary>
    /// JSON array of up to SyncFriendLimit unsynced ids from the latest SyncFriends call that found
    /// any. It is left unchanged when none are found.
    /// </summary>
    public string facebookFriendsJson;
    public void SyncFriends()
    {
        List<string> friendList = GetUnSyncFriends(SyncFriendLimit);
        Common.Log("friends " + JsonParse.SerializeObject(friendList));
        if (friendList.Count > 0)
        {
            string json = JsonParse.SerializeObject(friendList);
            facebookFriendsJson = json;
        }
    }

    /// <summary>
    /// Parses a JSON array of synced ids. It marks each friend Synced and writes its Data back into
    /// the stored friends, then stores the friends dictionary even when the array is null.
    /// </summary>
    public void SyncFriendsHandler(string friendList)
    {
        Common.Log("SyncFriendsHandler friendlist " + friendList);
        Dictionary<string, object> friends = GetFriends();
        List<object> synced_friends = JsonParse.DeserializeObject<List<object>>(friendList);
        if (synced_friends != null)
        {
            for (int i = 0; i < synced_friends.Count; i++)
            {
                string syncedFriendId = synced_friends[i].toString();
                FacebookFriendData syncedFriendData = GetFriendData(syncedFriendId);
                Common.Log("SyncFriendsHandler friendData " + syncedFriendData);
                syncedFriendData.Synced = true;
                friends[syncedFriendData.Id] = syncedFriendData.Data;
            }
        }
        SetUserData("friends", friends);
    }

    /// <summary>
    /// Opens the SDK request dialog. It is ignored while one is pending or when GameUserData is
    /// missing. The pending record holds the sender id, type and recipient tokens for the callback.
    /// The type is also embedded as {"requestType": …}, which SetAppRequests reads on the receiving
    /// side.
    /// </summary>
    public void AppRequest(string title, string message, List<string> toList, List<string> excludeIds, string requestType)
    {
        if (_requestingData != null)
        {
            return;
        }
        if (DataHandler<UserDataHandler>.Instance.GameUserData == null)
        {
            Debug.LogWarning("FacebookManager AppRequest 缺少 GameUserData");
            return;
        }
        _requestingData = new FacebookRequestData();
        _requestingData.FromId = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.platformId;
        _requestingData.RequestType = requestType;
        _requestingData.toTokens = toList;
        var dic = new Dictionary<string, object>()
        {
            {"requestType", requestType},
        };
        String actionData = JsonParse.SerializeObject(dic);
        FB.AppRequest(message, toList, null, excludeIds, default(int?), actionData, title, AppRequestCallback);
    }

    /// <summary>
    /// An error or a cancel notifies listeners with null. A "request" key with a RequestID records,
    /// persists and marks the invitees, notifies listeners, then starts the server sync. Every path
    /// clears _requestingData.
    /// </summary>
    private void AppRequestCallback(IAppRequestResult result)
    {
        Debug.Log("AppRequestCallback");
        if (result.Error != null)
        {
            Debug.LogWarning(result.Error);
            _requestingData = null;
            if (this.AppRequestResultEvent != null)
            {
                this.AppRequestResultEvent(null);
            }
            return;
        }

        Debug.Log(result.RawResult);
        if (result.ResultDictionary.TryGetValue("cancelled", out var temp))
        {
            Debug.Log("Request cancelled");
            _requestingData = null;
            if (this.AppRequestResultEvent != null)
            {
                this.AppRequestResultEvent(null);
            }
            return;
        }
        else if (result.ResultDictionary.TryGetValue("request", out temp))
        {
            Debug.Log("Request sent");
            if (result.RequestID != null)
            {
                FacebookRequestData requestData = _requestingData;
                // Uses NTPManger time, which AddRequest later sends as addRequestTime.
                requestData.RequestTime = NTPManger.Instance.time;
                requestData.RequestId = result.RequestID;
                // Recipients are joined into one ToId string, matching the comma-list format used
                // elsewhere.
                requestData.ToId = result.To.ToCommaSeparateList();
                this._requestDatas.Add(requestData.RequestId, requestData);
                // Marks the invitees so GetInvitableFriends and the search stop returning them.
                foreach (var requestToken in requestData.toTokens)
                {
                    FacebookInvitableFriendData invitableFriendData = GetInvitableFriendData(requestToken);
                    if (invitableFriendData != null)
                    {
                        invitableFriendData.Invited = true;
                    }
                }
                // Mirrors the record into stored "requests" before SaveUserData writes it out.
                GetRequests()[requestData.RequestId] = requestData.Data;
                this._requestingData = null;
                this.SaveUserData();
                if (this.AppRequestResultEvent != null)
                {
                    this.AppRequestResultEvent(requestData);
                }
                this.SyncRequest();
            }
            this._requestingData = null;
        }
        else
        {
            this._requestingData = null;
        }
    }

    #region Sync facebook request

    /// <summary>
    /// First unsynced sent request in enumeration order, or null.
    /// </summary>
    public FacebookRequestData GetUnSyncRequestData()
    {
        FacebookRequestData requestData = null;
        foreach (var data in _requestDatas)
        {
            FacebookRequestData itemData = data.Value;
            if (!itemData.Synced)
            {
                requestData = itemData;
                break;
            }
        }
        return requestData;
    }

    private FacebookRequestData GetRequestData(string requestId)
    {
        return _requestDatas.objectValue(requestId);
    }

    /// <summary>
    /// Syncs one request. AddRequestHandler calls this again, so requests go one by one until none
    /// remain unsynced.
    /// </summary>
    private void SyncRequest()
    {
        FacebookRequestData requestData = GetUnSyncRequestData();
        if (requestData == null)
        {
            return;
        }
        this.AddRequest(requestData);
    }

    /// <summary>
    /// Registers a sent invite on the server with no busy indicator. AddRequestHandler receives the
    /// reply.
    /// </summary>
    private void AddRequest(FacebookRequestData requestData)
    {
        WebSocketRequest request = WebSocketRequest.CreateRequest("friend", "addRequest", this.AddRequestHandler);
        request.IndicatorType = ActivityIndicatorType.None;
        request.SetParams("platform", UserBaseDataHandler.FacebookIdKey);
        request.SetParams("requestId", requestData.RequestId);
        request.SetParams("requestType", requestData.RequestType);
        request.SetParams("fromId", requestData.FromId);
        request.SetParams("toId", requestData.ToId);
        request.SetParams("addRequestTime", requestData.RequestTime);
        request.RequestStart();
    }

    /// <summary>
    /// On success it sets synced in memory and in the stored "requests" entry, saves, and moves on
    /// to the next request. On error the chain stops and the request stays unsynced until
    /// SyncRequest runs again.
    /// </summary>
    private void AddRequestHandler(HTTPRequest request, HTTPMessage response)
    {
        if (response.ErrorCode == ErrorCodeDefine.NoError)
        {
            string requestId = request.Params.stringValue("requestId");
            FacebookRequestData requestData = GetRequestData(requestId);
            requestData.Synced = true;
            Dictionary<string, object> requestDic = GetRequests().dictionaryValue(requestId);
            requestDic["synced"] = true;
            this.SaveUserData();
            var responseData = response.Data.toDictionary();
            this.SyncRequest();
        }
    }
#endregion
}
