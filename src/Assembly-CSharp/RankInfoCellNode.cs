/*
 * Label cell for rank info exposing its icon loader. It is bound from the first child when built
 * from package XML.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace RankUI
{
	public class RankInfoCellNode : GLabel
	{
		public GLoader iconNode;
		public const string URL = "ui://jm7eqeh8kyv12a";

		public static RankInfoCellNode CreateInstance()
		{
			return (RankInfoCellNode)UIPackage.CreateObject("RankUI", "RankInfoCellNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			iconNode = (GLoader)GetChildAt(0);
		}
	}
}
