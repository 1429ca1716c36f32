/*
 * Binds child 1 as a title text field and child 2 as a GList; child 0 stays unbound but must still
 * exist for these indices to hold.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace TravelUI
{
	public class TravelAdventureGetNode : GComponent
	{
		public GTextField rewardTitleLabel;
		public GList rewardList;

		public const string URL = "ui://yye3yr73jhxn18";

		public static TravelAdventureGetNode CreateInstance()
		{
			return (TravelAdventureGetNode)UIPackage.CreateObject("TravelUI", "TravelAdventureGetNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			rewardTitleLabel = (GTextField)this.GetChildAt(1);
			rewardList = (GList)this.GetChildAt(2);
		}
	}
}
