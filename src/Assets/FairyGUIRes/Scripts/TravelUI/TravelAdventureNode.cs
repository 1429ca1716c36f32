/*
 * Main travel-adventure panel that binds controller 0 as status and children 2 to 8, skipping
 * children 0 and 1. Controllers and children are indexed separately, so status at 0 does not clash
 * with child 0.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace TravelUI
{
	public class TravelAdventureNode : GComponent
	{
		public Controller status;
		public GTextField titleLabel;
		public TravelAdventureDescNode descNode;
		public TravelAdventureGetNode getNode;
		public GButton btn1;
		public GButton btn2;
		public GButton btn3;
		public GButton btn4;

		public const string URL = "ui://yye3yr73r9nt9";

		public static TravelAdventureNode CreateInstance()
		{
			return (TravelAdventureNode)UIPackage.CreateObject("TravelUI", "TravelAdventureNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Setting status.selectedIndex or selectedPage switches the states the item defines
			// for this controller.
			status = this.GetControllerAt(0);
			titleLabel = (GTextField)this.GetChildAt(2);
			descNode = (TravelAdventureDescNode)this.GetChildAt(3);
			getNode = (TravelAdventureGetNode)this.GetChildAt(4);
			btn1 = (GButton)this.GetChildAt(5);
			btn2 = (GButton)this.GetChildAt(6);
			btn3 = (GButton)this.GetChildAt(7);
			btn4 = (GButton)this.GetChildAt(8);
		}
	}
}
