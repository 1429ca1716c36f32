/*
 * Shows the rewards of one rank rule in a FairyGUI list. Resource construction attaches the list
 * renderer, reload stores the rule and sizes the list, and the renderer then maps list slots onto
 * the rule's bonus entries.
 */
using FairyGUI;
using UnityEngine;

namespace RankUI
{
	public class RankRewardInfoCellNode: FairyGUI.GComponent
	{
		public RankGetRuleResultRuleObject ruleObject;
		public FairyGUI.GTextField title;
		public FairyGUI.GList rewardList;
		public const string URL = "ui://jm7eqeh8kyv126";
		
		/// <summary>
		/// Awake runs after the base construction, which fills rewardList, so the renderer can be
		/// attached to it.
		/// </summary>
		override public void ConstructFromResource ()
		{
			base.ConstructFromResource ();
			Awake ();
		}
        public override void Dispose ()
		{
			OnDestroy ();
			base.Dispose ();
		}

		#region Custom Code

		private void Awake ()
		{
			rewardList.itemRenderer = itemRenderer;
		}
		
		private void itemRenderer (int index, GObject obj)
		{
			RankInfoCellNode node = obj as RankInfoCellNode;
			node.visible = true;
			// The list has one slot more than there are bonuses, and slot 1 is hidden. Slots after
			// it shift back by one: with 3 bonuses there are 4 slots, where slot 0 shows bonus 0,
			// slot 1 is hidden, slot 2 shows bonus 1 and slot 3 shows bonus 2.
			if (index == 1) {
				node.visible = false;
				return;
			}

			RankRewardBounsObject bonus = null;
			if (index == 0) {
				bonus = ruleObject.bonus[index];
			} else {
				index--;
				bonus = ruleObject.bonus[index];
			}

			ObjectConfig objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(bonus.itemId);

			node.iconNode.url = objectConfig.Url;
			node.title = "X" + ObjectConvert.toMPString(bonus.count, 999d);
		}
        	
		private void OnDestroy ()
		{
			ruleObject = null;
		}
		
		public void reload (RankGetRuleResultRuleObject ruleObject)
		{
			this.ruleObject = ruleObject;
			rewardList.numItems = this.ruleObject.bonus.Count + 1;
		}

		#endregion

		public static RankRewardInfoCellNode CreateInstance ()
		{
			return (RankRewardInfoCellNode)UIPackage.CreateObject ("RankUI", "RankRewardInfoCellNode");
		}

		public RankRewardInfoCellNode ()
		{
		}

		public override void ConstructFromXML (FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML (xml);

			title = (FairyGUI.GTextField)GetChildAt (1);
			rewardList = (FairyGUI.GList)GetChildAt (2);
		}
	}
}
