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
	public class NetworkInfoNode:GComponent
	{
		public GImage bg;
		public GTextField titleLabel;
		public GRichTextField contentLabel;
		public GButton okBtn;
		public GButton closeButton;
		public const string URL = "ui://qplaitbv10h1atadj09";

		public static NetworkInfoNode CreateInstance()
		{
			return (NetworkInfoNode)UIPackage.CreateObject("CommonUI", "NetworkInfoNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Children are bound in layout order at indices 0 to 4, so reordering them breaks
            // these casts.
            this.bg = (GImage)this.GetChildAt(0);
            this.titleLabel = (GTextField)this.GetChildAt(1);
            this.contentLabel = (GRichTextField)this.GetChildAt(2);
            this.okBtn = (GButton)this.GetChildAt(3);
            this.closeButton = (GButton)this.GetChildAt(4);
    }
	}
}
