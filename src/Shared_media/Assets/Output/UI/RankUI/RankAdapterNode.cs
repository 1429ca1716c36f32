/*
 * Gives typed access to a RankUI package component. Once the base XML construction finishes, the
 * rank content node and the close button are cached as fields.
 */
using FairyGUI;
using UnityEngine;

namespace RankUI
{
	public class RankAdapterNode: FairyGUI.GComponent
	{
		public RankNode mainNode;
		public FairyGUI.GButton closeButton;
		public const string URL = "ui://jm7eqeh8odhy1";

		public static RankAdapterNode CreateInstance()
		{
			return (RankAdapterNode)UIPackage.CreateObject("RankUI", "RankAdapterNode");
		}

		public RankAdapterNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			mainNode = (RankNode)GetChildAt(0);
			closeButton = (FairyGUI.GButton)GetChildAt(1);
		}
	}
}
