/*
 * Rank reward info panel with background, list, two title labels and a rules description node.
 * Children are bound by position, and the casts rely on the package layout.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace RankUI
{
	public class RankRewardInfoNode : GComponent
	{
		public GImage bg;
		public GList list;
		public GTextField titleLabel;
		public GTextField titleLabel1;
		public RankRulesDescNode descNode;
		public const string URL = "ui://jm7eqeh8kyv128";

		public static RankRewardInfoNode CreateInstance()
		{
			return (RankRewardInfoNode)UIPackage.CreateObject("RankUI", "RankRewardInfoNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GImage)GetChildAt(0);
			list = (GList)GetChildAt(1);
			titleLabel = (GTextField)GetChildAt(2);
			titleLabel1 = (GTextField)GetChildAt(3);
			// Index 4 is skipped, so that child gets no field here.
			descNode = (RankRulesDescNode)GetChildAt(5);
		}
	}
}
