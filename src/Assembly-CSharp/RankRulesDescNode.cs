/*
 * Holds one rich-text field for rank rules text. It is bound from the first child of the package
 * component.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace RankUI
{
	public class RankRulesDescNode : GComponent
	{
		public GRichTextField descLabel;
		public const string URL = "ui://jm7eqeh8s36n2d";

		public static RankRulesDescNode CreateInstance()
		{
			return (RankRulesDescNode)UIPackage.CreateObject("RankUI", "RankRulesDescNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			descLabel = (GRichTextField)GetChildAt(0);
		}
	}
}
