/*
 * Gives typed access to the reward-claim wrapper in the RankUI package. Its content node and close
 * button are cached once the base XML construction has built the children.
 */
using FairyGUI;
using UnityEngine;

namespace RankUI
{
	public class RankGetRewardAdapterNode: FairyGUI.GComponent
	{
		public RankGetRewardNode mainNode;
		public FairyGUI.GButton closeButton;
		public const string URL = "ui://jm7eqeh8kyv120";

		public static RankGetRewardAdapterNode CreateInstance()
		{
			return (RankGetRewardAdapterNode)UIPackage.CreateObject("RankUI", "RankGetRewardAdapterNode");
		}

		public RankGetRewardAdapterNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			mainNode = (RankGetRewardNode)GetChildAt(0);
			closeButton = (FairyGUI.GButton)GetChildAt(1);
		}
	}
}
