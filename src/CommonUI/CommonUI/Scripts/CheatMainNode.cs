/*
 * A typed view over a panel with a background label, content text, a close button, two time labels
 * and an IdNode. Each is bound by its child index when the panel is built from package XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace CommonUI
{
	/// <summary>
	/// Generated from FairyGUI Editor.
	/// 
	/// Copy this script to your project and configure UIConfig property on startup, e.g.
	/// FairyGUI.UIConfig.packageFileExtension = "fui";
	/// </summary>
	public class CheatMainNode:GComponent
	{
		public GGraph adapterNode;
		public GLabel background;
		public GRichTextField contentLabel;
		public GButton closeButton;
		public GRichTextField timeLabel;
		public GRichTextField timeLabel1;
		public IdNode idNode;
		public const string URL = "ui://qplaitbvmbzytadj04";

		public static CheatMainNode CreateInstance()
		{
			return (CheatMainNode)UIPackage.CreateObject("CommonUI", "CheatMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Indices 0 to 6 must match the editor's child order. The cast at index 6 works only
            // if BindAll registered IdNode before this object was created.
            this.adapterNode = (GGraph)this.GetChildAt(0);
            this.background = (GLabel)this.GetChildAt(1);
            this.contentLabel = (GRichTextField)this.GetChildAt(2);
            this.closeButton = (GButton)this.GetChildAt(3);
            this.timeLabel = (GRichTextField)this.GetChildAt(4);
            this.timeLabel1 = (GRichTextField)this.GetChildAt(5);
            this.idNode = (IdNode)this.GetChildAt(6);
    }
	}
}
