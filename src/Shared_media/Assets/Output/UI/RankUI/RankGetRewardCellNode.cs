/*
 * Caches the parts of one reward cell in the RankUI package: a page controller, an icon loader, a
 * nested component and two text fields, all read after base XML construction.
 */
using FairyGUI;
using UnityEngine;

namespace RankUI
{
	public class RankGetRewardCellNode: FairyGUI.GComponent
	{
		public FairyGUI.Controller page;
		public FairyGUI.GLoader iconNode;
		public FairyGUI.GComponent weaponNode;
		public FairyGUI.GTextField countLabel;
		public FairyGUI.GTextField titleLabel;
		public const string URL = "ui://jm7eqeh8kyv121";

		public static RankGetRewardCellNode CreateInstance()
		{
			return (RankGetRewardCellNode)UIPackage.CreateObject("RankUI", "RankGetRewardCellNode");
		}

		public RankGetRewardCellNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			// Child 0 is left unbound and the fields start at child 1, so every cast depends on
			// the package's child order.
			page = GetControllerAt(0);
			iconNode = (FairyGUI.GLoader)GetChildAt(1);
			weaponNode = (FairyGUI.GComponent)GetChildAt(2);
			countLabel = (FairyGUI.GTextField)GetChildAt(3);
			titleLabel = (FairyGUI.GTextField)GetChildAt(4);
		}
	}
}
