/*
 * Holds the offline-reward panel: title, claim button, two RewardMinNode slots, a time label and a
 * reward list. ConstructFromXML binds children by position, so the package order must match these
 * casts.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace OfflineRewardUI
{
	public class OfflineRewardNode : GComponent
	{
		public GImage titleNode;
		public GTextField titleLabel;
		public GButton getBtn;
		public RewardMinNode minNode1;
		public RewardMinNode minNode2;
		public GTextField timeLabel;
		public GList rewardList;
		public const string URL = "ui://4ujne8btrj3j4";

		public static OfflineRewardNode CreateInstance()
		{
			return (OfflineRewardNode)UIPackage.CreateObject("OfflineRewardUI", "OfflineRewardNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			titleNode = (GImage)GetChildAt(0);
			titleLabel = (GTextField)GetChildAt(1);
			getBtn = (GButton)GetChildAt(2);
			minNode1 = (RewardMinNode)GetChildAt(3);
			minNode2 = (RewardMinNode)GetChildAt(4);
			timeLabel = (GTextField)GetChildAt(5);
			// Index 6 is skipped, so the child at that position gets no field here.
			rewardList = (GList)GetChildAt(7);
		}
	}
}
