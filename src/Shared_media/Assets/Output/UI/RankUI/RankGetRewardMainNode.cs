/*
 * Holds the reward-claim wrapper as child 0 of a RankUI component, casting it to its typed class
 * once the base XML construction has created the child.
 */
using FairyGUI;
using UnityEngine;

namespace RankUI
{
	public class RankGetRewardMainNode: FairyGUI.GComponent
	{
		public RankGetRewardAdapterNode adapterNode;
		public const string URL = "ui://jm7eqeh8kyv123";

		public static RankGetRewardMainNode CreateInstance()
		{
			return (RankGetRewardMainNode)UIPackage.CreateObject("RankUI", "RankGetRewardMainNode");
		}

		public RankGetRewardMainNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			adapterNode = (RankGetRewardAdapterNode)GetChildAt(0);
		}
	}
}
