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
	public class GetRewardNode:GComponent
	{
		public GImage bg;
		public GList list;
		public GTextField titleLabel;
		public GButton btn;
		public const string URL = "ui://qplaitbvonkbtadizq";

		public static GetRewardNode CreateInstance()
		{
			return (GetRewardNode)UIPackage.CreateObject("CommonUI", "GetRewardNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            this.bg = (GImage)this.GetChildAt(0);
            // Child 1 is left unbound. The list, title and button sit at indices 2 to 4, and
            // layout changes must keep these positions.
            this.list = (GList)this.GetChildAt(2);
            this.titleLabel = (GTextField)this.GetChildAt(3);
            this.btn = (GButton)this.GetChildAt(4);
    }
	}
}
