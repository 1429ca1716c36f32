/*
 * Outermost travel-adventure holder; its child 0 must be created as TravelAdventureAdapterNode,
 * which in turn holds the TravelAdventureNode.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace TravelUI
{
	public class TravelAdventureMainNode : GComponent
	{
		public TravelAdventureAdapterNode adapterNode;

		public const string URL = "ui://yye3yr73r9nta";

		public static TravelAdventureMainNode CreateInstance()
		{
			return (TravelAdventureMainNode)UIPackage.CreateObject("TravelUI", "TravelAdventureMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (TravelAdventureAdapterNode)this.GetChildAt(0);
		}
	}
}
