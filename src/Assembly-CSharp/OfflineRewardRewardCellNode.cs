/*
 * Displays one offline-reward item and refreshes its count every second from the latest offline
 * data. A repeating timer started when built from resources calls updateReward until Dispose
 * removes it. Reload stores the data, looks up the item's config, and refreshes at once.
 */
using System;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
namespace OfflineRewardUI
{
	public class OfflineRewardRewardCellNode : GComponent
	{
		public GImage bg;
		public GLoader iconNode;
		public GTextField countLabel;
		public const string URL = "ui://4ujne8bt9ud0tadivw";
		public OfflineData offlineData { get; private set; }
		public ObjectKeyCount rewardObject { get; private set; }

		public ObjectConfig objectConfig { get; private set; }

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
			// A repeat count of 0 makes this timer run until removed, so each cell polls its data
			// every second.
			Timers.inst.Add(1f, 0, updateReward);
		}

		private void OnDestroy()
		{
			Timers.inst.Remove(updateReward);
		}

		public void Reload(OfflineData offlineData, ObjectKeyCount rewardObject)
		{
			this.offlineData = offlineData;
			this.rewardObject = rewardObject;
			// Reload must run before the timer can do anything, because updateReward needs
			// objectConfig and returns early while offlineData is null.
			this.objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(this.rewardObject.Key);
			this.updateReward();
		}

		private void updateReward(object param = null)
        {
			if(this.offlineData == null)
            {
				return;
            }
			this.iconNode.url = this.objectConfig.Url;
			// The cell hides itself when there is no reward, and the count text is only rewritten
			// while visible.
			this.visible = this.offlineData.hasReward;
			if (this.visible)
			{
				// The count is whole elapsed reward periods times the per-period amount, e.g.
				// duration 125 and offlineCF 60 give floor(2.08) = 2, and Count 3 yields 6.
				this.countLabel.text = string.Format(Common.LocalizedStringForKey("X{0}", true), Mathf.FloorToInt(this.offlineData.rewardDuration / this.offlineData.config.offlineCF) * this.rewardObject.Count);
			}
		}



		public static OfflineRewardRewardCellNode CreateInstance()
		{
			return (OfflineRewardRewardCellNode)UIPackage.CreateObject("OfflineRewardUI", "OfflineRewardRewardCellNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GImage)GetChildAt(0);
			iconNode = (GLoader)GetChildAt(1);
			countLabel = (GTextField)GetChildAt(2);
		}
	}
}
