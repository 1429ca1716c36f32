/*
 * Wraps one rich text field at index 0, so text assigned to descLabel is parsed as markup rather
 * than shown verbatim.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace TravelUI
{
	public class TravelAdventureDescNode : GComponent
	{
		public GRichTextField descLabel;

		public const string URL = "ui://yye3yr73eh0e1a";

		public static TravelAdventureDescNode CreateInstance()
		{
			return (TravelAdventureDescNode)UIPackage.CreateObject("TravelUI", "TravelAdventureDescNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			descLabel = (GRichTextField)this.GetChildAt(0);
		}
	}
}
