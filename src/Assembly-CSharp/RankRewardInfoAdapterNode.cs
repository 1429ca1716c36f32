/*
 * Wraps a RankRewardInfoNode with a close button. It binds both by child index when built from
 * XML. A reordered package layout makes these casts throw.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace RankUI
{
	public class RankRewardInfoAdapterNode : GComponent
	{
		public RankRewardInfoNode mainNode;
		public GButton closeButton;
		public const string URL = "ui://jm7eqeh8kyv125";

		public static RankRewardInfoAdapterNode CreateInstance()
		{
			return (RankRewardInfoAdapterNode)UIPackage.CreateObject("RankUI", "RankRewardInfoAdapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			mainNode = (RankRewardInfoNode)GetChildAt(0);
			closeButton = (GButton)GetChildAt(1);
		}
	}
}
