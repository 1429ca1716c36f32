/*
 * Medal cell label exposing a status controller and icon loader. Both are taken from index 0 of
 * their respective collections in the package layout.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace RankUI
{
	public class RankMedalCellNode : GLabel
	{
		public Controller status;
		public GLoader iconNode;
		public const string URL = "ui://jm7eqeh8odhyj";

		public static RankMedalCellNode CreateInstance()
		{
			return (RankMedalCellNode)UIPackage.CreateObject("RankUI", "RankMedalCellNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			status = GetControllerAt(0);
			iconNode = (GLoader)GetChildAt(0);
		}
	}
}
