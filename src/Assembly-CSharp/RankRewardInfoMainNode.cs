/*
 * Outer rank-reward-info window holding one adapter node at child index 0. It is created through
 * the RankUI package.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace RankUI
{
	public class RankRewardInfoMainNode : GComponent
	{
		public RankRewardInfoAdapterNode adapterNode;
		public const string URL = "ui://jm7eqeh8kyv127";

		public static RankRewardInfoMainNode CreateInstance()
		{
			return (RankRewardInfoMainNode)UIPackage.CreateObject("RankUI", "RankRewardInfoMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (RankRewardInfoAdapterNode)GetChildAt(0);
		}
	}
}
