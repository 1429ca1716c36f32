/*
 * Runs the boot screen's loading: once built, it starts a repeating FairyGUI timer that does one
 * step per tick (binding UI packages, reading configs, loading user data and logging in, starting
 * network services) and then hands off to ReloadEducationScene with the main scene name. Each step
 * advances _loadStep, and the label shows _loadStep*100/5 percent, so it reads 0, 20, 40, 60 and
 * 80, then 100 when the fifth tick finishes. Awake and OnDestroy are driven by the construction
 * and Dispose overrides. The timer and the loading tips are removed both on finishing and on
 * disposal.
 */
using FairyGUI;
using FairyGUI.Utils;
using GamePurchasing;
using UnityEngine;

namespace LoadingUI
{
    public class LoadingNode : GComponent
    {
        public LoadingAdapterNode adapterNode;
        public const string URL = "ui://qzw832siqqb0x";

        //加载步骤：界面包、配置、用户数据、网络请求、进入场景
        private const int LoadStepCount = 5;
        /// <summary>
        /// Seconds between ticks, so the fifth tick, which finishes loading, comes about 0.5 s
        /// after Awake.
        /// </summary>
        private const float LoadStepInterval = 0.1f;

        /// <summary>
        /// Next step to run: 0 to 3 pick a step, and 4 or more finish.
        /// </summary>
        private int _loadStep;

        public static LoadingNode CreateInstance()
        {
            return (LoadingNode)UIPackage.CreateObject("LoadingUI", "LoadingNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Hard cast: the component's first child must be a LoadingAdapterNode, or construction
            // throws.
            this.adapterNode = (LoadingAdapterNode)this.GetChildAt(0);
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            // Awake uses adapterNode, so it runs only after base construction has set it.
            this.Awake();
        }

        public override void Dispose()
        {
            // Runs before base.Dispose so the timer stops and the tips are removed while
            // adapterNode still exists.
            this.OnDestroy();
            base.Dispose();
        }

        private void Awake()
        {
            this._loadStep = 0;
            this.adapterNode.versionLabel.text = string.Format("Application version {0}", Application.version);
            // Hidden until loadUserDatas has logged in and can fill the ID label.
            this.adapterNode.idGroup.visible = false;
            this.adapterNode.userIdLabel.visible = false;
            this.reloadProgress();
            // A repeat count of 0 makes FairyGUI repeat until removed; the first step runs one
            // interval later.
            Timers.inst.Add(LoadStepInterval, 0, this.loadStepEvent);
        }

        private void OnDestroy()
        {
            // Also removed here so a node disposed mid-load gets no more ticks.
            Timers.inst.Remove(this.loadStepEvent);
            Global.Instance.removeLoadingTips(this.adapterNode);
        }

        private void reloadProgress()
        {
            // Integer division: step 3 gives 300 / 5 = 60.
            int progress = this._loadStep * 100 / LoadStepCount;
            this.adapterNode.tipsLabel1.text = string.Format(Common.LocalizedStringForKey("加载中...{0}%"), progress);
        }

        //每隔一段时间做一步加载，刷新进度
        private void loadStepEvent(object param)
        {
            switch (this._loadStep)
            {
                case 0:
                    this.loadPackages();
                    break;
                case 1:
                    this.loadConfigs();
                    break;
                case 2:
                    this.loadUserDatas();
                    break;
                case 3:
                    this.loadNetwork();
                    break;
                default:
                    this.loadOver();
                    // Returns before the increment; loadOver sets the step to LoadStepCount
                    // itself.
                    return;
            }
            this._loadStep++;
            this.reloadProgress();
        }

        /// <summary>
        /// 绑定所有界面包的组件、公共界面和加载提示
        /// </summary>
        private void loadPackages()
        {
            ShopProductUI.ShopProductUIBinder.BindAll();
            SettingUI.SettingUIBinder.BindAll();
            OfflineRewardUI.OfflineRewardUIBinder.BindAll();
            RankUI.RankUIBinder.BindAll();
            RateUI.RateUIBinder.BindAll();
            NetworkLoadingUI.NetworkLoadingUIBinder.BindAll();
            ReviveUI.ReviveUIBinder.BindAll();
            OrderUI.OrderUIBinder.BindAll();
            EducationUI.EducationUIBinder.BindAll();
            ChestUI.ChestUIBinder.BindAll();
            ChapterInfoUI.ChapterInfoUIBinder.BindAll();
            BookUI.BookUIBinder.BindAll();
            GoodEvilInfoUI.GoodEvilInfoUIBinder.BindAll();
            GameResultsUI.GameResultsUIBinder.BindAll();
            LoadingCommonUI.LoadingCommonUIBinder.BindAll();
            CommonUI.CommonUIBinder.BindAll();
            ButtonUI.ButtonUIBinder.BindAll();
            AdGameBuffUI.AdGameBuffUIBinder.BindAll();
            GamePauseUI.GamePauseUIBinder.BindAll();
            EducationmainUI.EducationmainUIBinder.BindAll();
            AdventureUI.AdventureUIBinder.BindAll();
            AdEnergyUI.AdEnergyUIBinder.BindAll();
            WeaponUI.WeaponUIBinder.BindAll();
            MissionRewardUI.MissionRewardUIBinder.BindAll();
            TaskAdventureUI.TaskAdventureUIBinder.BindAll();
            TestUI.TestUIBinder.BindAll();
            GuideUI.GuideUIBinder.BindAll();
            TransitionUI.TransitionUIBinder.BindAll();
            WeaponInfoUI.WeaponInfoUIBinder.BindAll();
            WeaponChipInfoUI.WeaponChipInfoUIBinder.BindAll();
            TravelUI.TravelUIBinder.BindAll();
            TalentUI.TalentUIBinder.BindAll();
            StartUI.StartUIBinder.BindAll();
            GameEducationUI.GameEducationUIBinder.BindAll();

            SingletonData<SettingManager>.Instance.AddCommonPackage();
            Global.Instance.AddCommonUI();
            Global.Instance.addLoadingTips(this.adapterNode);
            // Switches the tips controller to page 1 only after the tips have been added.
            this.adapterNode.hadTipsStatus.selectedIndex = 1;
        }

        /// <summary>
        /// 读取 module.json，再读取每个模块的配置
        /// </summary>
        private void loadConfigs()
        {
            ModuleManager moduleManager = ModuleManager.Instance;
            moduleManager.LoadConfig();
            // Each module's config loads after the module list itself has been read.
            foreach (var keyValue in moduleManager.moduleConfigs)
            {
                keyValue.Value.LoadConfig();
            }
            //语言列表不在模块里时单独读取
            if (!ConfigHandler<LocalizableDataHandler>.Instance.configLoaded)
            {
                // Skipped when a module has already loaded it, so it is read only once.
                ConfigHandler<LocalizableDataHandler>.Instance.LoadConfig();
            }
        }

        /// <summary>
        /// 读取每个模块的用户数据（重新进入加载场景时先清掉上次的缓存），然后登录：新用户注册（重置并重新读取所有模块的数据）
        /// </summary>
        private void loadUserDatas()
        {
            foreach (var keyValue in ModuleManager.Instance.moduleDatas)
            {
                keyValue.Value.ReloadUserData();
            }
            //作弊检测的数据不在模块里时单独读取
            if (DataHandler<CheatDataHandler>.Instance.userData == null)
            {
                DataHandler<CheatDataHandler>.Instance.LoadUserData();
            }
            // Login starts only after every module's user data and the cheat data are loaded; the
            // user id is read right after it.
            DataHandler<UserBaseDataHandler>.Instance.LoginStart();

            string userId = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;
            this.adapterNode.userIdLabel.text = string.Format("ID:{0}", userId);
            this.adapterNode.userIdLabel.visible = true;
            this.adapterNode.idGroup.visible = true;
        }

        /// <summary>
        /// 时间同步、版本查询、推送登录、内购初始化
        /// </summary>
        private void loadNetwork()
        {
            NTPManger.Instance.checkSynchronizeTime(0);
            Global.Instance.versionHttpObject.request();
            SingletonData<NotificationManager>.Instance.HandleLogin();
            SingletonData<IAPManager>.Instance.Initialize(DataHandler<ShopDataHandler>.Instance.IAPProductConfigs);
        }

        /// <summary>
        /// 加载完成，通过过渡界面进入主场景
        /// </summary>
        private void loadOver()
        {
            // Stops the repeating timer first so loadOver runs once.
            Timers.inst.Remove(this.loadStepEvent);
            // Set to 5 so the label reads 100%.
            this._loadStep = LoadStepCount;
            this.reloadProgress();
            Global.Instance.removeLoadingTips(this.adapterNode);
            SingletonData<PopupManager>.Instance.ReloadEducationScene(SettingManager.MainSceneName);
        }
    }
}
