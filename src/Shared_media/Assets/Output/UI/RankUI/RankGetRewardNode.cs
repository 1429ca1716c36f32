/*
 * Binds the reward-claim content of the RankUI package to typed fields: background image, reward
 * list, title, button, and rank and stage labels, all fetched after base XML construction.
 */
using FairyGUI;
using UnityEngine;

namespace RankUI
{
	public class RankGetRewardNode: FairyGUI.GComponent
	{
		public FairyGUI.GImage bg;
		public FairyGUI.GList list;
		public FairyGUI.GTextField titleLabel;
		public FairyGUI.GButton btn;
		public FairyGUI.GTextField rankLabel;
		public FairyGUI.GTextField stageLabel;
		public const string URL = "ui://jm7eqeh8kyv124";

		public static RankGetRewardNode CreateInstance()
		{
			return (RankGetRewardNode)UIPackage.CreateObject("RankUI", "RankGetRewardNode");
		}

		public RankGetRewardNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			bg = (FairyGUI.GImage)GetChildAt(0);
			// Child 1 is skipped, so the list and labels are taken by position from child 2
			// onward.
			list = (FairyGUI.GList)GetChildAt(2);
			titleLabel = (FairyGUI.GTextField)GetChildAt(3);
			btn = (FairyGUI.GButton)GetChildAt(4);
			rankLabel = (FairyGUI.GTextField)GetChildAt(5);
			stageLabel = (FairyGUI.GTextField)GetChildAt(6);
		}
	}
}
