using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
using System.Linq;
using DG.Tweening;
using FairyGUI;
using GameHTTP;
using GameLib;
using GameLib.NotificationCenter;

public delegate void OnApplicationPauseDelegate(bool pauseStatus);

public delegate void OnApplicationFocusDelegate(bool focusStatus);

public class Global
{
    #region 对外属性

    public NTPHttpObject ntpHttpObject
    {
        get; private set;
    }

    public VersionHttp versionHttpObject
    {
        get; private set;
    }

    public GameObject gameObject;

    public GlobalSceneType sceneType;

    public Vector2 ScreenWH;

    public Vector2 GRootWH;

    public float CurrentScale;

    public float FullScreenSaScale;

    public bool isBang;

    public bool isIpad;

    public bool isChinaUser;

    public const int maintenanceOrder = 100002;

    private GlobalController _controller;

    private bool _quitflag;
    #endregion

    #region 事件定义

    public event OnApplicationPauseDelegate OnPause;

    public event OnApplicationFocusDelegate OnFocus;

    #endregion

    #region 单例

    private static object syncRoot = new object();

    private static Global _instance;

    public static Global Instance
    {
        get
        {
            lock (syncRoot)
            {
                if (_instance == null)
                {
                    _instance = new Global();
                }
            }
            return _instance;
        }
    }

    #endregion

    #region 方法定义

    public Global()
    {
        _instance = this;

        gameObject = new GameObject("Global");
        // 在Hierarchy上隐藏
        gameObject.hideFlags = HideFlags.HideInHierarchy;
        gameObject.SetActive(true);
        GameObject.DontDestroyOnLoad(gameObject);

        // 增加FPS显示器
        if (CommonConfig.canShowFPS)
        {
            gameObject.AddComponent<FPSDisplay>();
        }
        _controller = gameObject.AddComponent<GlobalController>();

        ScreenWH = new Vector2(Screen.width, Screen.height);
        CurrentScale = _instance.ScreenWH.x / _instance.ScreenWH.y;

        Common.Log("this.CurrentScale " + this.CurrentScale);

        isIpad = _instance.CurrentScale > _instance.DesignScale;


        isBang = CurrentScale <= 0.56f;
        Common.Log("_instance.isIpad " + _instance.isIpad.ToString());

        Common.Log("_instance.isBang " + _instance.isBang.ToString());
    }

    public float DesignScale = ScreenParams.Width / ScreenParams.Height;

    public
        Dictionary<string, float> ShopWindowFoodPosYDic = new Dictionary<string, float>();
    #endregion

    public void OnApplicationPause(bool pauseStatus)
    {
        if (OnPause != null)
        {
            OnPause(pauseStatus);
        }

        Debug.Log(string.Format("OnApplicationPause:this.pauseStatus.{0},pauseStatus.{1}",
            this.pauseStatus, pauseStatus));

        if (pauseStatus)
        {
            Common.Log("游戏暂停");
            _onPauseTime = DataTimeConvert.greenwichTimestampInt(DateTime.UtcNow);
            SingletonData<AdsManager>.Instance.onPause();
        }
        else
        {
            Common.Log("游戏回复");
            SingletonData<AdsManager>.Instance.onResume();
            if (this.pauseStatus) // 系统暂停到系统继续
            {
                int duration = DataTimeConvert.greenwichTimestampInt(DateTime.UtcNow) - _onPauseTime;
                NTPManger.Instance.checkSynchronizeTime(duration);

                ReloadGame(false);
            }
            GameSDK.ChannelManager.Instance.InitOrActiviteAccountSDK();
        }

        this.pauseStatus = pauseStatus;
    }

    public void OnApplicationFocus(bool focusStatus)
    {
        Debug.Log(string.Format("OnApplicationFocus:focusStatus.{0}", focusStatus));

        if (OnFocus != null)
        {
            OnFocus(focusStatus);
        }

        if (!focusStatus)
        {
            PlayerPrefsUtils.ForceSave();
            var interval = Time.realtimeSinceStartup - lastOpenTime;
            if (interval > 0 && DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData != null)
            {
                GameSDK.ChannelManager.Instance.TrackingAliveTime(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, interval);
            }
        }
        else
        {
            lastOpenTime = Time.realtimeSinceStartup;
            AdsUtils.PlayAds = false;
        }
    }

    public void ReloadGame(bool reload)
    {
        if (reload)
        {
            SingletonData<PopupManager>.Instance.ReloadLoadingScene();
        }
        else
        {
            SingletonData<PopupManager>.Instance.TriggerPopupOption(true);
        }
    }

    #region 暂停相关

    private int _onPauseTime;

    private bool pauseStatus = false;

    /// <summary>
    /// 上次打开应用的时间
    /// </summary>
    private float lastOpenTime;

    private int _reloadTime = 3600;

    public const string AvatarJointKey = "AVATAR_SALT_PLACEHOLDER";
    #endregion

    #region Unity钩子

    public void Awake()
    {
        Common.PropertyTestLog("Profile Global Awake ");

        GRootWH = GRoot.inst.size;
        lastOpenTime = Time.realtimeSinceStartup;
        Screen.orientation = ScreenOrientation.Portrait;
        CreateAvatarDirectory();
#if UNITY_ANDROID
        CommonConfig.Device = "ANDROID";
#else
        CommonConfig.Device = "IOS";
#endif

#if UNITY_ANDROID && !UNITY_EDITOR
        {

            using (AndroidJavaClass jc = new AndroidJavaClass("java.util.Locale"))
            using (AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getDefault"))
            {
                var country = jo.Call<string>("getISO3Country");
                if (!string.IsNullOrEmpty(country))
                {
                    CommonConfig.MobileRegionJson = JsonParse.SerializeObject(new List<string> { country });
                }
                UnityEngine.Debug.Log("默认语言代码: " + jo.Call<string>("getLanguage"));
                UnityEngine.Debug.Log("默认地区代码: " + jo.Call<string>("getCountry"));
                UnityEngine.Debug.Log("---------------------------------------");
                UnityEngine.Debug.Log("默认语言描述: " + jo.Call<string>("getDisplayLanguage"));
                UnityEngine.Debug.Log("默认地区描述: " + jo.Call<string>("getDisplayCountry"));
                UnityEngine.Debug.Log("默认语言,地区描述: " + jo.Call<string>("getDisplayName"));
                UnityEngine.Debug.Log("---------------------------------------");
                UnityEngine.Debug.Log("语言环境三字母缩写: " + jo.Call<string>("getISO3Language"));
                UnityEngine.Debug.Log("国家环境三字母缩写: " + jo.Call<string>("getISO3Country"));
                UnityEngine.Debug.Log("---------------------------------------");
            }
        }


        using (AndroidJavaClass jc = new AndroidJavaClass("java.util.TimeZone"))
        using (AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getDefault"))
        {
            var timeOffset = jo.Call<int>("getRawOffset");
            Debug.Log("current timeOffset = " + timeOffset);
            CommonConfig.TimeZone = timeOffset / 3600000;
            var timeDisplayName = jo.Call<string>("getDisplayName");
            Debug.Log("current getDisplayName " + timeDisplayName);
        }
#endif

        //标记是否中国用户
        isChinaUser = true;

        Common.PropertyTestLog("Profile Global CommonConfig ");

        ConfigHandler<LocalizableDataHandler>.Instance.ReloadFairyLocalizable();
        Common.PropertyTestLog("Profile Global ReloadFairyLocalizable ");
        UnityEngine.Debug.LogFormat("time zone:{0}", CommonConfig.TimeZone);
        Common.Log("mobileRegionJson:" + CommonConfig.MobileRegionJson);

        Common.PropertyTestLog("Profile Global FacebookManager InitOrActivate ");

        Common.PropertyTestLog("Profile Global InitializeNativeManifest ");

        NotificationCenter.Default.Register("NetworkLoading", this, (msg) =>
        {
            NetworkLoadingHandler(msg);
        });
        ntpHttpObject = new NTPHttpObject();
        ntpHttpObject.initialize();
        ntpHttpObject.requestSuccEvent += NtpHttpObject_RequestSuccEvent;
        ntpHttpObject.requestFailEvent += NtpHttpObject_RequestFailEvent;

        versionHttpObject = new VersionHttp();
        versionHttpObject.initialize();
    }

    public void OnDestroy()
    {
        ntpHttpObject.requestSuccEvent -= NtpHttpObject_RequestSuccEvent;
        ntpHttpObject.requestFailEvent -= NtpHttpObject_RequestFailEvent;
        NotificationCenter.Default.RemoveRegister("NetworkLoading", this);
    }

    public void Start()
    {
        Common.PropertyTestLog("Profile Global Start ");
        GameSDK.ChannelManager.Instance.InitAppsflyer();

        GameSDK.ChannelManager.Instance.InitOrActiviteAccountSDK();

        Common.PropertyTestLog("Profile Global InitOrActiviteAccountSDK ");

        InitBuglySDK();
        Common.PropertyTestLog("Profile Global InitBuglySDK ");

        Common.PropertyTestLog("Profile Global CheckStatisticWithKey ");

        SingletonData<NotificationManager>.Instance.Awake();

        Common.PropertyTestLog("Profile Global NotificationManager ");
    }

    public void SetFullScreenSaScale()
    {
        Common.Log("GRoot.inst.width " + GRoot.inst.width);
        Common.Log("GRoot.inst.height " + GRoot.inst.height);
        var scaleW = 1f;

        if (GRootWH.x > ScreenParams.Width)
        {
            scaleW = GRootWH.x / ScreenParams.Width;
        }

        var scaleH = 1f;

        if (GRootWH.y > ScreenParams.Height)
        {
            scaleH = GRootWH.y / ScreenParams.Height;
        }

        FullScreenSaScale = Mathf.Max(scaleW, scaleH);
        Common.Log("this.FullScreenSaScale " + FullScreenSaScale);
    }

    /// <summary>
    /// 初始化Bugly
    /// </summary>
    void InitBuglySDK()
    {
        if (CommonConfig.IsProduction())
        {
            BuglyAgent.ConfigDebugMode(false);
        }
        else
        {
            BuglyAgent.ConfigDebugMode(true);
        }

        BuglyAgent.ConfigDefault(CommonConfig.GetChannel(), Application.version, null, 0);
        BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");

        BuglyAgent.EnableExceptionHandler();

        BuglyAgent.PrintLog(LogSeverity.LogInfo, "Init the bugly sdk");
    }

    /// <summary>
    /// 每帧调用
    /// </summary>
    public void Update()
    {

        PlayerPrefsUtils.Update();

        UpdateGuideStatus();

        CheckQuit();

        UpdateBySecond();
    }

    public bool IsEduScene()
    {
        return SceneManager.GetActiveScene().buildIndex == 2;
    }

    public bool IsInEduScene()
    {
        return sceneType == GlobalSceneType.SceneTypeEdu;
    }
    #endregion

    #region 网络请求

    public void GetIpInfo()
    {
        WWWGetJsonTextHelper.LoadJsonText(CommonConfig.GetIPInfoURL, (obj) =>
        {
            string jsonString = ObjectConvert.toString(obj);
            GetIpInfoHandler(jsonString);
        });
    }

    private void GetIpInfoHandler(string jsonString)
    {
        Common.Log("jsonString " + jsonString);
        if (jsonString != null && jsonString != "")
        {
            Dictionary<string, object> dic = JsonParse.DeserializeObject<Dictionary<string, object>>(jsonString);
        }
    }
    #endregion

    #region 场景相关
    /// <summary>
    /// 加载新场景入口方法
    /// </summary>
    public void LoadNewScene(SceneName sceneIndex)
    {
        if (gameObject != null && _controller != null)
        {
            _controller.LoadNewScene(sceneIndex);
        }
    }

    /// <summary>
    /// 卸载不用的资源
    /// </summary>
    public void UnloadUnusedAssets(Action callback)
    {
        if (gameObject != null && _controller != null)
        {
            _controller.UnloadUnusedAssets(callback);
        }
    }

    /// <summary>
    /// 运行退出
    /// </summary>
    private void quitApplication()
    {
        OnApplicationFocus(false);
        OnApplicationPause(true);

        Application.Quit();
    }

    public void AddCommonUI()
    {
        CreateGuideLayerNode();
        CreateNetworkLoadingNode();
        CreateLocusAnimationNode();
    }

    public void RemoveCommonUI()
    {
        RemoveGuideLayerNode();
        RemoveLoadingNode();
        RemoveLocusAnimationNode();
    }
    #endregion


    #region NTP同步服务器时间

    void NtpHttpObject_RequestSuccEvent(HttpObject<NTPResultObject> obj)
    {
        var ntpObj = ((NTPHttpObject)obj);
        if (ntpObj.resultObj.time < 315360000) //如果传递的服务器时间小于1980-1-1
        {
            Debug.LogError("NtpHttpObject_RequestSuccEvent.ntpTime:" + ntpObj.resultObj.time + ", utctime:" + NTPManger.Instance.NowTime +
                   ", devicetime:" + NTPManger.Instance.DeviceNowTime + ", responseText:" + obj.responseText);
        }
    }

    void NtpHttpObject_RequestFailEvent(HttpObject<NTPResultObject> obj)
    {
    }
    #endregion

    #region 头像
    private string _avatarImagePath;
    protected void CreateAvatarDirectory()
    {
        _avatarImagePath = Application.persistentDataPath + "/ImageCache/";
        if (!Directory.Exists(_avatarImagePath))
        {
            try
            {
                Directory.CreateDirectory(_avatarImagePath);
            }
            catch (Exception error)
            {
                Common.Log("创建头像文件夹失败  error " + ObjectConvert.toString(error));
            }
        }
    }

    public string SaveSharePrice(byte[] data, string name)
    {
        var path = _avatarImagePath + name;
        try
        {
            File.WriteAllBytes(path, data);
        }
        catch (Exception error)
        {
            Common.Log("保存分享图片失败 error " + ObjectConvert.toString(error));
        }
        return path;


    }

    public string GetUserAvatarPath(string userId)
    {
        var white = string.Format("{0}{1}", userId, AvatarJointKey);
        return string.Format("{0}{1}.png", _avatarImagePath, StringConvert.SHA1(white));
    }

    public string GetUserAvatarServerPath(string userId)
    {
        var white = string.Format("{0}{1}", userId, AvatarJointKey);
        return string.Format("{0}{1}.png", CommonConfig.AvatarUrl, StringConvert.SHA1(white));
    }

    public string GetPlatformAvatarPath(string platformKey, string platformId)
    {
        var white = string.Format("{0}{1}avatar", platformKey, platformId);
        return string.Format("{0}{1}.png", _avatarImagePath, StringConvert.SHA1(white));
    }

    public void UpdateAvatarImagePath(string userId, string platformKey, string platformId)
    {

        var filepath = GetPlatformAvatarPath(platformKey, platformId);
        var savePath = GetUserAvatarPath(userId);


        if(!File.Exists(filepath))
        {
            Common.Log("本地没有第3方头像 path " + filepath);
            return;
        }

        try
        {
            File.Move(filepath, savePath);
        }
        catch (Exception error)
        {
            Common.Log("修改头像路径失败 error " + ObjectConvert.toString(error));
        }
    }

    /// <summary>
    /// 保存图片到本地
    /// </summary>
    public void SaveAvatarImagePath(byte[] data, string savePath)
    {
        try
        {
            File.WriteAllBytes(savePath, data);
        }
        catch (Exception error)
        {
            Common.Log("保存头像文件失败 error " + ObjectConvert.toString(error));
        }
    }

    /// <summary>
    /// 检查本地是否存在头像
    /// </summary>
    public bool CheckUserAvatarExists(string userId)
    {
        var loadPath = GetUserAvatarPath(userId);
        Common.Log("检查本地是否存在头像 path" + loadPath);
        return File.Exists(loadPath);
    }

    /// <summary>
    /// 检查本地是否存在社交平台头像
    /// </summary>
    public bool CheckPlatformAvatarExists(string platformKey, string platformId)
    {
        var loadPath = GetPlatformAvatarPath(platformKey, platformId);
        Common.Log("检查本地是否存在社交平台头像 path" + loadPath);
        return File.Exists(loadPath);
    }
    #endregion

    #region iphonex
    public void adapterIPhoneX()
    {
    }

    #endregion

    #region lable设置
    /// <summary>
    /// 修改任意label字体的大小
    /// </summary>
    public void ModifiedLabelFontSize(GTextField label, int size)
    {
        TextFormat text = label.textFormat;
        text.size = size;
        label.textFormat = text;
    }
    #endregion

    private void CheckQuit()
    {
    }

    #region 导视层

    private GuideUI.GuideNodeLayer _guideLayer;

    public GuideUI.GuideNodeLayer GuideLayer
    {
        get { return _guideLayer; }
    }

    public GlobalControlType controlType;

    public bool DontTriggerGuide
    {
        get { return controlType != GlobalControlType.Normal; }
    }

    public bool DontTriggerAnimation
    {
        get { return controlType != GlobalControlType.Normal && controlType != GlobalControlType.Guide; }
    }

    public void CreateGuideLayerNode()
    {
        if (!HadGuideLayer())
        {
            _guideLayer = GuideUI.GuideNodeLayer.CreateInstance();
            GRoot.inst.AddChild(_guideLayer);

            _guideLayer.sortingOrder = ScreenParams.GuideLayerSortingOrder;
            _guideLayer.MakeFullScreen();

            Common.ChangeGraphicsLayer(_guideLayer.displayObject, "21");
        }

        HiddenGuideLayerNode();
    }

    public void HiddenGuideLayerNode()
    {
        if (HadGuideLayer())
        {
            _guideLayer.visible = false;
        }
    }

    public void RemoveGuideLayerNode()
    {
        if (HadGuideLayer())
        {
            GRoot.inst.RemoveChild(_guideLayer, true);
            _guideLayer = null;
        }
    }

    public bool HadGuideLayer()
    {
        return _guideLayer != null;
    }

    public void HideGesture()
    {
        _guideLayer.guideGesture.HadEffect = false;
        _guideLayer.guideGesture.HadGestures = false;
    }

    /// <summary>
    /// 设置是否需要触摸
    /// </summary>
    public void SetTouchStatus(GuideNodeLayerTouchStatus status)
    {
        if (_guideLayer == null)
        {
            return;
        }

        _guideLayer.TouchStatus = status;
    }

    public void UpdateGuideStatus() //判断是否有可触发新手引导
    {
        DataHandler<GuideDataHandler>.Instance.UpdateGuideStepStatus();
    }
    #endregion

    #region 云加载页面

    public LoadingUI.LoadingAdapterNode loadingAdapterNode;

    private int _loadingTipsIndex = 0;

    public Dictionary<string, object> loadingTipsDict;

    private List<string> _loadingTips;

    public void addLoadingTips(LoadingUI.LoadingAdapterNode loadingAdapterNode)
    {
        if (_loadingTips == null)
        {
            _loadingTips = new List<string>();
            var dict = JsonParse.DeserializeObject<Dictionary<string, object>>(XXTEA.Decrypt(SingletonData<FileUtils>.Instance.LoadFromFile<TextAsset>("loadingTips.json").text, "YOUR_XXTEA_KEY"));
            loadingTipsDict = dict;
            List<object> listObject = DictionaryConvert.listValue(loadingTipsDict, "loading");
            foreach (object obj in listObject)
            {
                _loadingTips.Add(DictionaryConvert.stringValue(ObjectConvert.toDictionary(obj), "desc"));
            }
        }

        this.loadingAdapterNode = loadingAdapterNode;
        updateLoadingTips();

        this.loadingAdapterNode.tipsLabel3.text = Common.LocalizedStringForKey("健康游戏忠告");


        this.loadingAdapterNode.tipsLabel4.text = Common.LocalizedStringForKey("抵制不良游戏，拒绝盗版游戏换行注意自我保护，谨防受骗上当换行适度游戏益脑，沉迷游戏伤身换行合理安排时间，享受健康生活");
    }

    public void removeLoadingTips(LoadingUI.LoadingAdapterNode loadingAdapterNode)
    {
        if (this.loadingAdapterNode != null && this.loadingAdapterNode == loadingAdapterNode)
        {
            this.loadingAdapterNode = null;
        }
    }

    public void updateLoadingTips()
    {
        if (loadingAdapterNode == null)
        {
            return;
        }

        loadingAdapterNode.loadingTipsLabel.text = Common.LocalizedStringForKey(_loadingTips[IntConvert.toCCRandomIndex(_loadingTips.Count)]);
        _loadingTipsIndex++;
    }
    #endregion

    #region 飞行动画
    public void UpdateShopPosY(string eventName, float posy)
    {
        ShopWindowFoodPosYDic[eventName] = posy;
    }

    private CommonUI.LocusAnimationNode _locusNode;

    public const int locusAnimationOrder = 100000;

    public void CreateLocusAnimationNode()
    {
        if (_locusNode == null)
        {
            _locusNode = UIPackage.CreateObject("CommonUI", "LocusAnimationNode") as CommonUI.LocusAnimationNode;
            GRoot.inst.AddChild(_locusNode);

            _locusNode.sortingOrder = locusAnimationOrder;
            _locusNode.MakeFullScreen();
            _locusNode.visible = true;
        }
    }

    public void RemoveLocusAnimationNode()
    {
        if (_locusNode != null)
        {
            GRoot.inst.RemoveChild(_locusNode, true);
            _locusNode = null;
        }
    }

    public CommonUI.ObjectLocusNode SetLocusAnimation(Vector2 startPos, Vector2 endPos, ObjectConfig objectData, bool pivotAsAnchor, bool random,float scale = 1,string locusName = null)
    {
        var objectNode = _locusNode.CreateObjectNode(startPos, objectData, pivotAsAnchor, scale);
        return _locusNode.CreateObjectLocusNode(objectNode, startPos, endPos, random, locusName);
    }

    public const int networkLoadingOrder = 100001;
    private int _showLoadingCount;

    public void CollectObjectAnimation(ObjectKeyCount product, Vector2 startPos, Vector2 size,bool isAdd = true,
        float scale = 1 ,bool changePivot = true)
    {
        if (_locusNode == null)
        {
            return;
        }
        _locusNode.status.selectedPage = "stay";
        _locusNode.CreateIncomeCountNode(product, 0, startPos,isAdd,scale);
        _locusNode.CreateEffectPoolNode(startPos, size, scale,changePivot);
    }

    public void CollectObjectsAnimation(List<ObjectKeyCount> products, Vector2 startPos, Vector2 size, bool isAdd = true, float scale = 1,int mantoId = 0)
    {
        if (_locusNode == null)
        {
            return;
        }
        _locusNode.status.selectedPage = "stay";
        if (products.Count == 0)
        {
            return;
        }
        var productIndex = 0;
        foreach (var product in products)
        {
            _locusNode.CreateIncomeCountNode(product, productIndex, startPos,isAdd,scale, mantoId);
            productIndex++;
        }
        _locusNode.CreateEffectPoolNode(startPos, size, scale,true);
    }

    public void RemoveGetItemAni()
    {
        if (_locusNode == null)
        {
            return;
        }
        _locusNode.status.selectedPage = "remove";
    }

    #endregion

    #region 网络请求加载页面
    private NetworkLoadingUI.NetworkLoadingNode _loadingNode;

    public void CreateNetworkLoadingNode()
    {
        if (_loadingNode == null)
        {

            _loadingNode = UIPackage.CreateObject("NetworkLoadingUI", "NetworkLoadingNode") as NetworkLoadingUI.NetworkLoadingNode;
            GRoot.inst.AddChild(_loadingNode);

            _loadingNode.sortingOrder = networkLoadingOrder;

            UpdateLoadingNodeView();

            _loadingNode.visible = false;
        }
    }

    public void RemoveLoadingNode()
    {
        if (_loadingNode != null)
        {
            GRoot.inst.RemoveChild(_loadingNode, true);
            _loadingNode = null;
        }
    }

    public void UpdateLoadingNodeView()
    {
        if (_loadingNode != null)
        {
            _loadingNode.MakeFullScreen();
        }


    }

    private void NetworkLoadingHandler(NotificationMessage msg)
    {
        if (ObjectConvert.toBool(msg.UserInfo))
        {
            _showLoadingCount++;
        }
        else
        {
            _showLoadingCount--;
        }

        if (_loadingNode == null)
        {
            return;
        }
        _loadingNode.show = _showLoadingCount > 0;

    }

    #endregion

    #region Input.multiTouchEnabled 设置
    private int _multiTouchCount = 0;
    private bool _multiTouchEnabled = false;

    protected int multiTouchCount
    {
        get
        {
            return _multiTouchCount;
        }
        set
        {
            if(_multiTouchCount == value)
            {
                return;
            }
            _multiTouchCount = value;
            multiTouchEnabled = (_multiTouchCount > 0);
        }
    }

    protected bool multiTouchEnabled
    {
        get
        {
            return _multiTouchEnabled;
        }
        set
        {
            if(_multiTouchEnabled == value)
            {
                return;
            }
            _multiTouchEnabled = value;
            Input.multiTouchEnabled = _multiTouchEnabled;

            Debug.LogWarning("Input.multiTouchEnabled: " + Input.multiTouchEnabled);
        }
    }

    /// <summary>
    /// 重置多点触摸
    /// </summary>
    public void resetMultiTouch()
    {
        _multiTouchCount = 0;
        _multiTouchEnabled = false;
        Input.multiTouchEnabled = _multiTouchEnabled;

        Debug.LogWarning("resetMultiTouch");
    }

    public void increaseMultiTouchCount()
    {
        ++multiTouchCount;

        Debug.LogWarning("increaseMultiTouchCount");
    }

    public void decreaseMultiTouchCount()
    {
        --multiTouchCount;

        Debug.LogWarning("decreaseMultiTouchCount");
    }
    #endregion

    #region 计时器

    public void UpdateBySecond()
    {
        var dt = Time.deltaTime;
        updateBy1s(dt);
        updateBy2s(dt);
        updateBy5s(dt);
        updateBy120s(dt);
    }

    public void updateBy1s(float dt)
    {
        _currentDelay1 += dt;
        if (_currentDelay1 < _delay1)
        {
            return;
        }

        _currentDelay1 = 0;
        if (NTPManger.Instance.isEffective)
        {
            updateEndless();
            updateEnergy();
            updateChest();
            updateAds();
            updateTask();
            updateCheat();
        }
        else
        {
            var node = EducationUI.EducationNode.Instance;
            if (node != null)
            {
                node.ntpUpdate(_delay1);
            }
        }

        updateLoadingTips();
    }

    public void updateBy2s(float dt)
    {
        _currentDelay2 += dt;
        if (_currentDelay2 < _delay2)
        {
            return;
        }

        _currentDelay2 = 0;
        updateCheat1();
    }

    public void updateBy5s(float dt)
    {
        _currentDelay5 += dt;
        if (_currentDelay5 < _delay5)
        {
            return;
        }

        if (EducationUI.EducationNode.Instance != null)
        {
            DataHandler<UserBaseDataHandler>.Instance.updateUsedTime(_currentDelay5);
        }
        _currentDelay5 = 0;
    }

    public void updateBy120s(float dt)
    {
        _currentDelay120 += dt;
        if (_currentDelay120 < _delay120)
        {
            return;
        }
        _currentDelay120 = 0;
        var dataHandle = DataHandler<CheatDataHandler>.Instance;
        if (dataHandle != null)
        {
            dataHandle.checkCheat();
        }
    }

    private void updateEndless()
    {
        var root = DataHandler<EndlessDataHandler>.Instance.dataRoot;
        if (root == null)
        {
            return;
        }
        var ntpTime = NTPManger.Instance.time;
        if (root.updateByNtpTime(ntpTime))
        {
            DataHandler<EndlessDataHandler>.Instance.SaveCacheData();
        }
    }

    private void updateTask()
    {
        var root = DataHandler<TaskDataHandler>.Instance.dataRoot;
        if (root == null)
        {
            return;
        }
        var ntpTime = NTPManger.Instance.time;
        if (root.updateByNtpTime(ntpTime))
        {
            DataHandler<TaskDataHandler>.Instance.SaveCacheData();
        }
    }

    private void updateEnergy()
    {
        var data = DataHandler<EnergyDataHandler>.Instance.energyData;
        if (data == null)
        {
            return;
        }
        var ntpTime = NTPManger.Instance.time;
        if (data.updateByNtpTime(ntpTime))
        {
            DataHandler<CheatDataHandler>.Instance.recordMethod("能量回复", ntpTime);
            DataHandler<EnergyDataHandler>.Instance.SaveCacheData();
        }
    }

    private void updateChest()
    {
        var root = DataHandler<ChestDataHandler>.Instance.dataRoot;
        if (root == null)
        {
            return;
        }
        var ntpTime = NTPManger.Instance.time;
        foreach (var data in root.chestDataList)
        {
            if (data.updateByNtpTime(ntpTime))
            {
                Debug.Log("宝箱红点 updateChest this.hadRedPoint true");
                DataHandler<ChestDataHandler>.Instance.updateHadRedPoint(true);
                DataHandler<CheatDataHandler>.Instance.recordMethod("宝箱回复", ntpTime);
                DataHandler<ChestDataHandler>.Instance.SaveCacheData();
            }
        }
    }

    private void updateAds()
    {
        var root = DataHandler<AdsDataHandler>.Instance.dataRoot;
        if (root == null)
        {
            return;
        }
        var ntpTime = NTPManger.Instance.time;
        if (root.updateByNtpTime(ntpTime))
        {
            DataHandler<AdsDataHandler>.Instance.SaveCacheData();
        }
    }


    private void updateCheat()
    {
        if (EducationUI.EducationNode.Instance == null)
        {
            return;
        }
        DataHandler<CheatDataHandler>.Instance.updateCheatTime();
    }

    private void updateCheat1()
    {

    }

    private float _currentDelay1 = 0;
    private float _delay1 = 1;

    private float _currentDelay2 = 0;
    private float _delay2 = 2;

    private float _currentDelay5 = 0;
    private float _delay5 = 5;

    private float _currentDelay120 = 0;
    private float _delay120 = 2*60;
    #endregion

    #region 越狱

    public bool isIosJailbreak
    {
        get
        {
            return false;
        }
    }
    #endregion

    #region 退出

    private void ResetQuitFlag()
    {
        _quitflag= false;
    }
    #endregion
}
