/*
 * Top-level ranking panel that binds a status controller and its children in ConstructFromXML:
 * time and error labels, tips, info and reward buttons, the honor area and the joined panel. It
 * has no behaviour beyond this binding and CreateInstance.
 */
using FairyGUI;
using UnityEngine;

namespace RankUI
{
	public class RankNode: FairyGUI.GComponent
	{
		public FairyGUI.Controller status;
		public FairyGUI.GTextField timeLabel;
		public FairyGUI.GTextField timeErrorLabel;
		public FairyGUI.GTextField tipsLabel;
		public FairyGUI.GButton infoBtn;
		public FairyGUI.GButton rewardBtn;
		public FairyGUI.GComponent honorNode;
		public RankJoinedNode joinedNode;
		public const string URL = "ui://jm7eqeh8odhy2";

		public static RankNode CreateInstance()
		{
			return (RankNode)UIPackage.CreateObject("RankUI", "RankNode");
		}

		public RankNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			// The controller is bound separately; child indices here start at 0, unlike in the row
			// nodes.
			status = GetControllerAt(0);
			timeLabel = (FairyGUI.GTextField)GetChildAt(0);
			timeErrorLabel = (FairyGUI.GTextField)GetChildAt(1);
			tipsLabel = (FairyGUI.GTextField)GetChildAt(2);
			infoBtn = (FairyGUI.GButton)GetChildAt(3);
			rewardBtn = (FairyGUI.GButton)GetChildAt(4);
			honorNode = (FairyGUI.GComponent)GetChildAt(5);
			joinedNode = (RankJoinedNode)GetChildAt(6);
		}
	}
}
