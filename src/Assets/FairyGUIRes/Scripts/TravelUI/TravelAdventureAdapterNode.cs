/*
 * Adapter whose single bound child, index 0, is the TravelAdventureNode, letting callers reach its
 * controller, labels and buttons through mainNode.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace TravelUI
{
	public class TravelAdventureAdapterNode : GComponent
	{
		public TravelAdventureNode mainNode;

		public const string URL = "ui://yye3yr73r9ntb";

		public static TravelAdventureAdapterNode CreateInstance()
		{
			return (TravelAdventureAdapterNode)UIPackage.CreateObject("TravelUI", "TravelAdventureAdapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			mainNode = (TravelAdventureNode)this.GetChildAt(0);
		}
	}
}
