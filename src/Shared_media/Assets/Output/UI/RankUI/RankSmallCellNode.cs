/*
 * Ranking cell component with no bound children; it only registers a URL and can be created from
 * the RankUI package.
 */
using FairyGUI;
using UnityEngine;

namespace RankUI
{
	public class RankSmallCellNode: FairyGUI.GComponent
	{
		public const string URL = "ui://jm7eqeh8kyv11m";

		public static RankSmallCellNode CreateInstance()
		{
			return (RankSmallCellNode)UIPackage.CreateObject("RankUI", "RankSmallCellNode");
		}

		public RankSmallCellNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
		}
	}
}
