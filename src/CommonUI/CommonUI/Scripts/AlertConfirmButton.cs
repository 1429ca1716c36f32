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
	public class AlertConfirmButton:GButton
	{
		public Controller status;
		public GImage bg;
		public const string URL = "ui://qplaitbvpfu211";

		public static AlertConfirmButton CreateInstance()
		{
			// The cast fails unless BindAll registered this type before creation.
			return (AlertConfirmButton)UIPackage.CreateObject("CommonUI", "AlertConfirmButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // The windows select this controller's pages by name ("ok", "sure"), so controller 0
            // must own those pages.
            this.status = this.GetControllerAt(0);
            // Child 0 must remain a GImage.
            this.bg = (GImage)this.GetChildAt(0);
    }
	}
}
