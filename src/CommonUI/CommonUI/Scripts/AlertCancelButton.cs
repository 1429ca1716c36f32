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
	public class AlertCancelButton:GButton
	{
		public GImage background;
		public const string URL = "ui://qplaitbvm3bp1c";

		/// <summary>
		/// If BindAll has not run first, the created object is a plain GButton and this cast fails.
		/// </summary>
		public static AlertCancelButton CreateInstance()
		{
			return (AlertCancelButton)UIPackage.CreateObject("CommonUI", "AlertCancelButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Index 0 must stay the background image, and moving it in the layout breaks this
            // cast.
            this.background = (GImage)this.GetChildAt(0);
    }
	}
}
