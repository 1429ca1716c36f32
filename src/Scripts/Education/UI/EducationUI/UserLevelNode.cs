/*
 * Drives the top bar of the education screen: avatar, nickname, user level progress, gold, iron,
 * the good-evil value, and energy with its refresh countdown. Awake wires click handlers that open
 * the settings, info, energy, test and gold notice views, and starts a repeating timer for the
 * play-time label. Reload subscribes to the education data's level, resource, name, avatar and
 * energy events and to the NTP manager's sync events, then fills every field once through
 * reloadUserData. Dispose stops the timer and removes those subscriptions.
 */
using FairyGUI;
using FairyGUI.Utils;
using TestUI;
using CommonUI;

namespace EducationUI
{
	public class UserLevelNode : GComponent
	{
		public Controller status;
		public GImage bg;
		public GButton avatarNode;
		public UserSettingNode userNode;
		public ResourceNode goldNode;
		public ResourceNode energyNode;
		public ResourceNode ironNode;
		public GButton testBtn;
		public GTextField userTimeLabel;
		public EducationData educationData { get; private set; }
        public const string URL = "ui://i5c3g3lss6rstadj5o";

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            Awake();
        }

        public override void Dispose()
        {
            OnDestroy();
            base.Dispose();
        }

        private void Awake()
        {
            // Only the energy entry shows a limit; the gold entry switches its add status to index
            // 1.
            energyNode.hasLimit.selectedPage = "YES";
			this.userNode.onClick.Add(settingEvent);
            this.userNode.infoBtn.onClick.Add(infoEvent);
            this.energyNode.onClick.Add(energyBtnEvent);
            this.goldNode.onClick.Add(gotoShopEvent);
            this.goldNode.addStatus.selectedIndex = 1;
            this.testBtn.onClick.Add(testBtnEvent);
            
            // The test button needs test-tool support and must not be hidden by TestNode. The
            // play-time label shows only outside production.
            testBtn.visible = CommonConfig.supportTestTool && !TestNode.HideTestButton;
            this.userTimeLabel.visible = !CommonConfig.IsProduction();
            // FairyGUI Timers with interval 1 and repeat 0 keep firing every second until
            // OnDestroy removes the callback.
            Timers.inst.Add(1, 0, updateUsedTimeView);
        }

        private void updateUsedTimeView(object param)
        {
            // Reads the stored play time on each tick and formats it with DateTimeFormatter.
            int utime = (int)DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.testUsedTime;
            this.userTimeLabel.text = string.Format("游戏时长: {0}", DateTimeFormatter.Default.GetFormatString(utime));
        }

        private void testBtnEvent()
        {
            // Opens the test window only when test-tool support is on.
            if (CommonConfig.supportTestTool)
            {
                TestWindow window = new TestWindow();
                SingletonData<PopupManager>.Instance.ShowWindow(window);
            }
        }

        private void settingEvent()
        {
            SettingWindow window = new SettingWindow();
            SingletonData<PopupManager>.Instance.ShowWindow(window);
        }

        private void OnDestroy()
        {
            // Removing the timer first stops updateUsedTimeView from touching the label after
            // disposal.
            Timers.inst.Remove(updateUsedTimeView);

            if (educationData != null)
            {
                educationData.changeLevelEvent -= reloadUserLevel;
                educationData.changeResourceEvent -= changeResourceEvent;
                educationData.modifiedUserName -= modifiedUserNameEvent;
                educationData.modifiedUserAvatar -= modifiedUserAvatarEvent;
                educationData.energyData.onChangeCountEvent -= EnergyOnChangeCountEvent;
                educationData.energyData.onRefreshUpdateEvent -= EnergyOnRefreshUpdateEvent;
                educationData.energyData.onRefreshOverEvent -= EnergyOnRefreshOverEvent;
                educationData = null;
            }
            // NTP handlers are removed even when no data was bound, because they are attached to
            // the NTPManger singleton.
            NTPManger.Instance.synchronizeStartEvent -= NTPTimeSynchronizeStartEvent;
            NTPManger.Instance.synchronizeSuccEvent -= NTPTimeSynchronizeSuccEvent;
            NTPManger.Instance.synchronizeFailEvent -= NTPTimeSynchronizeFailEvent;
        }

        public void Reload(EducationData educationData)
        {
            this.educationData = educationData;

            // Each handler is removed before it is added, so calling Reload again with the same
            // data leaves exactly one subscription.
            this.educationData.changeLevelEvent -= reloadUserLevel;
            this.educationData.changeLevelEvent += reloadUserLevel;
            this.educationData.changeResourceEvent -= changeResourceEvent;
            this.educationData.changeResourceEvent += changeResourceEvent;
            this.educationData.modifiedUserName -= modifiedUserNameEvent;
            this.educationData.modifiedUserName += modifiedUserNameEvent;
            this.educationData.modifiedUserAvatar -= modifiedUserAvatarEvent;
            this.educationData.modifiedUserAvatar += modifiedUserAvatarEvent;
            this.educationData.energyData.onChangeCountEvent -= EnergyOnChangeCountEvent;
            this.educationData.energyData.onRefreshUpdateEvent -= EnergyOnRefreshUpdateEvent;
            this.educationData.energyData.onRefreshOverEvent -= EnergyOnRefreshOverEvent;
            this.educationData.energyData.onChangeCountEvent += EnergyOnChangeCountEvent;
            this.educationData.energyData.onRefreshUpdateEvent += EnergyOnRefreshUpdateEvent;
            this.educationData.energyData.onRefreshOverEvent += EnergyOnRefreshOverEvent;
            NTPManger.Instance.synchronizeStartEvent -= NTPTimeSynchronizeStartEvent;
            NTPManger.Instance.synchronizeSuccEvent -= NTPTimeSynchronizeSuccEvent;
            NTPManger.Instance.synchronizeFailEvent -= NTPTimeSynchronizeFailEvent;
            // A sync success redraws the energy countdown; a failure shows the time-error message.
            NTPManger.Instance.synchronizeStartEvent += NTPTimeSynchronizeStartEvent;
            NTPManger.Instance.synchronizeSuccEvent += NTPTimeSynchronizeSuccEvent;
            NTPManger.Instance.synchronizeFailEvent += NTPTimeSynchronizeFailEvent;
            
            reloadUserData();
        }
		
	    private void reloadUserData()
	    {
            modifiedUserNameEvent();
            modifiedUserAvatarEvent();
            reloadUserLevel(educationData.userData.userLevel);
            reloadGold();
            reloadGoodEvil();
            reloadIron();
            // The order matters here. EnergyOnRefreshOverEvent sets the count and clears the timer
            // text, then EnergyOnRefreshUpdateEvent restores the countdown if one is running. If
            // the two were swapped, the countdown would stay blank until the next update.
            EnergyOnRefreshOverEvent();
            EnergyOnRefreshUpdateEvent();
	    }

        private void modifiedUserNameEvent()
        {
            userNode.nickNameLabel.text = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.showName;
        }

        private void modifiedUserAvatarEvent()
        {
            AvatarNode avatarNode = this.avatarNode as CommonUI.AvatarNode;
            avatarNode.reload(ObjectConvert.toInt(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.avatar));
        }

        private void reloadIron()
	    {
            ironNode.countLabel.text = ObjectConvert.toMPString(this.educationData.getTotalIron, 999);
	    }

	    private void reloadGold()
	    {
            goldNode.countLabel.text = ObjectConvert.toMPString(this.educationData.getTotalGold, 999);
	    }

        private void reloadGoodEvil()
        {
            userNode.goodevilLabel.text = ObjectConvert.toMPString(this.educationData.getTotalGoodEvil, 999);
            // The suffix is the localized title of the current good-evil config, wrapped in
            // parentheses.
            userNode.goodevilTitleLabel1.text = "(" + Common.LocalizedStringForKey(this.educationData.goodEvilConfig.title) + ")";
        }

        private void reloadUserLevel(int level)
        {
            userNode.levelProgressNode.levelLabel.text = string.Format("{0}", level);

            UserLevelConfig config = this.educationData.userData.config.getUserLevelConfig(level);
            // Fill is current exp as a percentage of the level's needExp; for example, 40 of 160
            // gives 25.
            userNode.levelProgressNode.value = this.educationData.userData.exp / config.needExp * 100;
        }

        /// <summary>
        /// Only ids 1, 5 and 4 refresh a view (gold, good-evil and iron respectively); any other
        /// resource id is ignored.
        /// </summary>
        private void changeResourceEvent(int id)
        {
            if (id == 1)
            {
                reloadGold();
            }
            else if (id == 5)
            {
                reloadGoodEvil();
            }
            else if (id == 4)
            {
                reloadIron();
            }
        }

        private void infoEvent(EventContext context)
        {
            // The info button sits inside userNode, whose own click opens settings. Stopping
            // propagation keeps the settings window from opening as well.
            context.StopPropagation();
            SingletonData<PopupManager>.Instance.ShowWindow<GoodEvilInfoWindow>();
        }

        private void energyBtnEvent()
        {
            AdEnergyWindow window = new AdEnergyWindow();
            SingletonData<PopupManager>.Instance.ShowWindow(window);
        }
        
	    private void gotoShopEvent()
	    {
	        // Tapping gold shows a localized notice through EducationNode instead of opening a
	        // window.
	        string text = Common.LocalizedStringForKey("可通过[color=#FE7B00]回刷章节[/color]、[color=#FE7B00]完成任务[/color]、[color=#FE7B00]参与比武大会[/color]、[color=#FE7B00]出售装备碎片[/color]，获得更多金币");
            EducationNode.Instance.showNoticeInformationNodeByString(text, false);
	    }

        private void EnergyOnChangeCountEvent()
        {
            energyNode.countLabel.text = this.educationData.energyData.process;
        }

        private void EnergyOnRefreshUpdateEvent()
        {
            // The countdown is shown only when NTP reports its time as effective; otherwise the
            // time-error message replaces it.
            if (NTPManger.Instance.isEffective)
		    {
                int time = this.educationData.energyData.refreshRemainTime;
                // A remaining time of zero or less means no refresh is pending, so the label is
                // cleared.
                if (time <= 0)
                {
                    energyNode.timeLabel.text = string.Empty;
                    return;
                }

                string timeText = DateTimeFormatter.Default.GetFormatString(time);
                // The localized template puts the formatted remaining time before the +1 suffix.
                energyNode.timeLabel.text = string.Format(Common.LocalizedStringForKey("{0}后+1"), timeText);
		    }
            else
		    {
                energyNode.timeLabel.text = Common.LocalizedStringForKey("系统时间错误，无法正常计时");
            }
        }

        /// <summary>
        /// Runs when a refresh cycle ends: clears the countdown and shows the new count.
        /// </summary>
        private void EnergyOnRefreshOverEvent()
        {
            energyNode.timeLabel.text = string.Empty;
            energyNode.countLabel.text = this.educationData.energyData.process;
        }

        private void NTPTimeSynchronizeStartEvent()
        {
        }

        private void NTPTimeSynchronizeSuccEvent()
        {
            EnergyOnRefreshUpdateEvent();
        }

        private void NTPTimeSynchronizeFailEvent()
        {
            energyNode.timeLabel.text = Common.LocalizedStringForKey("系统时间错误，无法正常计时");
        }

	    public static UserLevelNode CreateInstance()
	    {
            return (UserLevelNode)UIPackage.CreateObject("EducationUI", "UserLevelNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            bg = (GImage)GetChildAt(0);
            avatarNode = (GButton)GetChildAt(1);
            userNode = (UserSettingNode)GetChildAt(2);
            goldNode = (ResourceNode)GetChildAt(3);
            energyNode = (ResourceNode)GetChildAt(4);
            ironNode = (ResourceNode)GetChildAt(5);
            testBtn = (GButton)GetChildAt(6);
            userTimeLabel = (GTextField)GetChildAt(7);
        }
    }
}
