/*
 * Displays one mission as a row whose "status" controller page is "doing", "cooldown", "normal" or
 * "timeError". The public reload binds the data and the time-sync events, then the private reload
 * picks the page. For running or cooling-down missions it registers a one-second timer that
 * refreshes the progress bar until the remaining time reaches zero and the row re-evaluates
 * itself. The button either starts the mission or runs the claim chain: first the mission reward,
 * optionally multiplied through an ad window, then any drop reward the claim returned, again with
 * an optional ad window.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using DG.Tweening;
using EducationUI;

namespace GameEducationUI
{
	public class MissionCellNode : GComponent
	{
		public Controller status;
		public GImage bg;
		public GTextField titleLabel;
		public GTextField descLabel;
		public MissionBarNode timeBarNode;
		public MissionBtn goBtn;
		public GList rewardList;
		public GTextField timeLabel;
		public GTextField tipsLabel;
		public GTextField timeErrorLabel;
		public const string URL = "ui://8z69s5wtp4q0d67";

		public EducationData educationData { get; private set; }

		public MissionData missionData { get; private set; }

		/// <summary>
		/// After reloadReward this points at missionData's own list, which ListItemRenderer reads
		/// by index.
		/// </summary>
		public List<ObjectKeyCount> rewardConfigs { get; private set; }

		/// <summary>
		/// Holds the reward preview from tryClaimMission until doClaimMission replaces it with the
		/// drop config returned by claimMission, which checkDropReward then offers.
		/// </summary>
		public DropRewardConfig dropRewardConfig { get; private set; }

		public static MissionCellNode CreateInstance()
		{
			return (MissionCellNode)UIPackage.CreateObject("GameEducationUI", "MissionCellNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			status = GetControllerAt(0);
			bg = (GImage)GetChildAt(0);
			titleLabel = (GTextField)GetChildAt(1);
			descLabel = (GTextField)GetChildAt(2);
			timeBarNode = (MissionBarNode)GetChildAt(4);
			goBtn = (MissionBtn)GetChildAt(5);
			rewardList = (GList)GetChildAt(6);
			timeLabel = (GTextField)GetChildAt(8);
			tipsLabel = (GTextField)GetChildAt(10);
			timeErrorLabel = (GTextField)GetChildAt(11);
		}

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

		void Awake()
		{
			rewardConfigs = new List<ObjectKeyCount>();
			goBtn.onClick.Add(goBtnEvent);
			rewardList.itemRenderer = ListItemRenderer;
			// The error text is set once here; only the page switch shows or hides it.
			timeErrorLabel.text = Common.LocalizedStringForKey("系统时间错误，无法正常计时");
		}

		void OnDestroy()
		{
			Timers.inst.Remove(updateTime);
			goBtn.onClick.Remove(goBtnEvent);

			// Unsubscribing here stops the time-sync singleton from calling into a disposed row.
			NTPManger.Instance.synchronizeStartEvent -= NTPTimeSynchronizeStartEvent;
			NTPManger.Instance.synchronizeSuccEvent -= NTPTimeSynchronizeSuccEvent;
			NTPManger.Instance.synchronizeFailEvent -= NTPTimeSynchronizeFailEvent;
		}

		void NTPTimeSynchronizeStartEvent()
		{
		}

		void NTPTimeSynchronizeSuccEvent()
		{
			// A successful sync re-evaluates the page, which replaces "timeError" with the
			// mission's real state.
			reload();
		}

		void NTPTimeSynchronizeFailEvent()
		{
			status.selectedPage = "timeError";
		}

		public void reload(EducationData educationData, MissionData missionData)
		{
			this.educationData = educationData;
			this.missionData = missionData;

			// Removing each handler before adding it keeps it registered only once when the same
			// row is reloaded with new data.
			NTPManger.Instance.synchronizeStartEvent -= NTPTimeSynchronizeStartEvent;
			NTPManger.Instance.synchronizeSuccEvent -= NTPTimeSynchronizeSuccEvent;
			NTPManger.Instance.synchronizeFailEvent -= NTPTimeSynchronizeFailEvent;
			NTPManger.Instance.synchronizeStartEvent += NTPTimeSynchronizeStartEvent;
			NTPManger.Instance.synchronizeSuccEvent += NTPTimeSynchronizeSuccEvent;
			NTPManger.Instance.synchronizeFailEvent += NTPTimeSynchronizeFailEvent;

			// timeLabel shows the mission's full configured duration, not the remaining time.
			timeLabel.text = DateTimeFormatter.Default.GetFormatString(this.missionData.config.time);
			reloadReward();
			reload();
		}

		void reloadReward()
		{
			this.rewardConfigs = this.missionData.rewardConfigs;
			rewardList.numItems = rewardConfigs.Count;
		}

		void reload()
		{
			// Any running timer is removed first, so at most one updateTime registration exists
			// however often reload runs.
			Timers.inst.Remove(updateTime);

			if (missionData.status == 3)
			{
				if (missionData.isComplete == false)
				{
					status.selectedPage = "doing";

					reloadTimeByDoing();
					// With a repeat count of 0, FairyGUI Timers calls updateTime every second
					// until it is removed.
					Timers.inst.Add(1, 0, updateTime);
				}
				else
				{
					status.selectedPage = "normal";
					goBtn.title = Common.LocalizedStringForKey("领取");
					goBtn.status.selectedIndex = 1;
				}
			}
			else
			{
				if (missionData.isCooldowning)
				{
					status.selectedPage = "cooldown";

					reloadTimeByCooldown();
					Timers.inst.Add(1, 0, updateTime);
				}
				else
				{
					status.selectedPage = "normal";
					goBtn.title = Common.LocalizedStringForKey("开始");
					goBtn.status.selectedIndex = 0;
				}
			}

			titleLabel.text = Common.LocalizedStringForKey(missionData.title(educationData.chapterDataRoot.chapterId));
			descLabel.text = Common.LocalizedStringForKey(missionData.desc(educationData.chapterDataRoot.chapterId));

			// The time-sync check runs last so that "timeError" overrides whatever page was chosen
			// above.
			if (NTPManger.Instance.isEffective == false)
			{status.selectedPage = "timeError";}
		}

		/// <summary>
		/// The update flag is true only when called from the timer, so a mission already at zero
		/// when reload calls this does not loop back into reload.
		/// </summary>
		void reloadTimeByDoing(bool update = false)
		{
			float current = missionData.remainTime;
			float total = missionData.config.time;
			// Progress is the elapsed share of the total; with a time of 600 and 150 seconds
			// remaining, the bar is (1 - 150/600) * 100 = 75.
			timeBarNode.value = (1.0f - current / total) * 100f;
			timeBarNode.countLabel.text = DateTimeFormatter.Default.GetFormatString((int)current);
			// At zero the row reloads, which removes the timer and picks the mission's next page.
			if (current <= 0 && update == true)
			{reload();}
		}

		void reloadTimeByCooldown(bool update = false)
		{
			float current = missionData.cooldownRemainTime;
			float total = missionData.config.cooldown;
			timeBarNode.value = (1.0f - current / total) * 100f;
			timeBarNode.countLabel.text = DateTimeFormatter.Default.GetFormatString((int)current);
			if (current <= 0 && update == true)
			{reload();}
		}

		/// <summary>
		/// Runs once per second; cooldown is checked first, and otherwise the mission is treated as
		/// running.
		/// </summary>
		void updateTime(object param = null)
		{
			if (missionData.isCooldowning)
			{reloadTimeByCooldown(true);}
			else
			{reloadTimeByDoing(true);}
		}

		void goBtnEvent()
		{
			// The guide notification is posted on every tap, before the time-sync and repeat-tap
			// checks.
			GuideDataHandler.PostNotification("GuideTouchGameStartMissionBtnNotification");
			if (NTPManger.Instance.isEffective == false)
			{
				EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("正在同步时间，请稍等"));
				return;
			}

			// The button is disabled for 0.5 seconds after a tap, so a double tap cannot claim or
			// start twice.
			if (goBtn.touchable == false)
			{return;}
			goBtn.touchable = false;
			goBtn.runDelayAction(0.5f, () =>
			                     {
				goBtn.touchable = true;
			});

			if (missionData.isComplete)
			{
				// The claim itself happens in doClaimMission, reached either through the ad
				// window's callback or directly with false.
				dropRewardConfig = educationData.tryClaimMission(missionData);
				if (dropRewardConfig != null && dropRewardConfig.canWatchAds)
				{
					MissionRewardWindow window = new MissionRewardWindow(dropRewardConfig, "missionchipreward", "ad_missionchipreward_click_button", doClaimMission, "mission");
					PopupManager.Instance.ShowWindow(window);
				}
				else
				{doClaimMission(false);}
			}
			else
			{doStartMission();}
		}

		private void doClaimMission(bool viewAds)
		{
			// The multiplier is adsRate after an ad and 1 otherwise; the returned drop config
			// replaces dropRewardConfig, so checkDropReward, passed to the reward window, can
			// offer it next.
			var dropConfig = educationData.claimMission(missionData, viewAds ? dropRewardConfig.adsRate : 1);
			if (viewAds)
			{
				// Counts are multiplied in place so the window shows the boosted amounts; a count
				// of 10 with adsRate 2 shows 20.
				foreach (var reward in dropRewardConfig.rewards)
				{reward.Count *= dropRewardConfig.adsRate;}
				var window = new GetRewardWindow(dropRewardConfig.rewards, null, checkDropReward);
				PopupManager.Instance.ShowWindow(window);
				this.dropRewardConfig = dropConfig;
			}
			else
			{
				var window = new GetRewardWindow(dropRewardConfig.rewards, null, checkDropReward);
				PopupManager.Instance.ShowWindow(window);
				this.dropRewardConfig = dropConfig;
			}
			// The reward list is rebound and the page re-evaluated after the claim, so the row
			// shows the mission's new state.
			reloadReward();
			reload();
		}

		void checkDropReward()
		{
			// With no drop config, or one with an empty reward list, the chain ends at
			// checkTriggerTask.
			if (dropRewardConfig == null || dropRewardConfig.rewards.Count <= 0)
			{
				checkTriggerTask();
				return;
			}
			if (dropRewardConfig.canWatchAds)
			{
				MissionRewardWindow window = new MissionRewardWindow(dropRewardConfig, "missionreward", "ad_missionreward_click_button", claimDropReward, "mission");
				PopupManager.Instance.ShowWindow(window);
			}
			else
			{
				var window = new GetRewardWindow(dropRewardConfig.rewards, null, checkTriggerTask);
				PopupManager.Instance.ShowWindow(window);
			}
		}

		private void claimDropReward(bool viewAds)
		{
			if (viewAds)
			{
				foreach (var reward in dropRewardConfig.rewards)
				{reward.Count *= dropRewardConfig.adsRate;}
			}
			// Unlike the mission reward, the drop reward is claimed here through claimRewardList,
			// after any ad multiplication.
			educationData.claimRewardList(dropRewardConfig.rewards, "任务获得");
			var window = new GetRewardWindow(dropRewardConfig.rewards, null, checkTriggerTask);
			PopupManager.Instance.ShowWindow(window);

			// Clearing the config ends the chain, so the same drop reward cannot be offered again.
			dropRewardConfig = null;
		}

		void checkTriggerTask()
		{}

		private void doStartMission()
		{
			educationData.beginMission(missionData);
			reload();
		}

		void ListItemRenderer(int index, GObject obj)
		{
			var itemNode = obj as MissionRewardCellNode;
			ObjectKeyCount info = rewardConfigs[index];
			var config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(info.Key);
			// The controller page name is the object's Type; "weaponChip" uses the chip node, and
			// every other type uses the icon loader's URL.
			itemNode.page.selectedPage = config.Type;
			if (itemNode.page.selectedPage == "weaponChip")
			{
				(itemNode.chipNode as WeaponChipIconNode).Reload(DataHandler<WeaponDataHandler>.Instance.getWeaponConfig(config.Fid));
			}
			else
			{itemNode.iconNode.url = config.Url;}
			// Counts are shown with a leading "X" and formatted through toMPString.
			itemNode.countLabel.text = "X" + ObjectConvert.toMPString(info.Count);
		}
	}
}
