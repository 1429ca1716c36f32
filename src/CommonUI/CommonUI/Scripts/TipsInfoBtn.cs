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
	public class TipsInfoBtn:GButton
	{
		public GRichTextField label;
		public const string URL = "ui://qplaitbveh0etadizt";

		public static TipsInfoBtn CreateInstance()
		{
			// The cast fails unless BindAll registered this type first.
			return (TipsInfoBtn)UIPackage.CreateObject("CommonUI", "TipsInfoBtn");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Index 0 must stay the rich text label.
            this.label = (GRichTextField)this.GetChildAt(0);
    }
	}
}
