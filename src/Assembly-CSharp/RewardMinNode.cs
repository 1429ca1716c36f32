/*
 * Small reward slot with a background, icon and count label, bound by child index.
 * OfflineRewardNode uses two of these, and they have no refresh logic of their own.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace OfflineRewardUI
{
	public class RewardMinNode : GComponent
	{
		public GImage bg;
		public GLoader iconNode;
		public GTextField countLabel;
		public const string URL = "ui://4ujne8bt9ud0tadivv";

		public static RewardMinNode CreateInstance()
		{
			return (RewardMinNode)UIPackage.CreateObject("OfflineRewardUI", "RewardMinNode");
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
