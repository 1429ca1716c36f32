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
	public class IdNode:GButton
	{
		public GTextField userIdLabel;
		public const string URL = "ui://qplaitbvl3ze20";

		public static IdNode CreateInstance()
		{
			return (IdNode)UIPackage.CreateObject("CommonUI", "IdNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Child 0 is left unbound, and the label sits at index 1.
            this.userIdLabel = (GTextField)this.GetChildAt(1);
    }
	}
}
