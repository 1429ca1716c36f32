/*
 * Reward entry that binds two controllers, page and useStatus, and children 1 to 5, including a
 * loader for the icon and a plain, untyped GComponent.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace TravelUI
{
	public class TravelAdventureRewardNode : GComponent
	{
		public Controller page;
		public Controller useStatus;
		public GTextField titleLabel;
		public GLoader iconNode;
		public GTextField countLabel;
		public GComponent weaponNode;
		public GTextField tipsLabel;

		public const string URL = "ui://yye3yr73jhxn19";

		public static TravelAdventureRewardNode CreateInstance()
		{
			return (TravelAdventureRewardNode)UIPackage.CreateObject("TravelUI", "TravelAdventureRewardNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Controller indices 0 and 1 are counted apart from children, so the child reads that
			// start at 1 skip only child 0.
			page = this.GetControllerAt(0);
			useStatus = this.GetControllerAt(1);
			titleLabel = (GTextField)this.GetChildAt(1);
			iconNode = (GLoader)this.GetChildAt(2);
			countLabel = (GTextField)this.GetChildAt(3);
			weaponNode = (GComponent)this.GetChildAt(4);
			tipsLabel = (GTextField)this.GetChildAt(5);
		}
	}
}
