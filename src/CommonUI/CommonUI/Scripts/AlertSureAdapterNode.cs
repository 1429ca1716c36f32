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
	public class AlertSureAdapterNode:GComponent
	{
		public GLabel background;
		public GRichTextField contentLabel;
		public AlertConfirmButton confirmButton;
		public GGroup mainGruop;
		public const string URL = "ui://qplaitbvf4hwtago";

		public static AlertSureAdapterNode CreateInstance()
		{
			// The cast fails unless BindAll registered this type first.
			return (AlertSureAdapterNode)UIPackage.CreateObject("CommonUI", "AlertSureAdapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Children are bound by position: background, content, confirm button, then the group
            // at index 3. Reordering them in the layout breaks these casts.
            this.background = (GLabel)this.GetChildAt(0);
            this.contentLabel = (GRichTextField)this.GetChildAt(1);
            this.confirmButton = (AlertConfirmButton)this.GetChildAt(2);
            this.mainGruop = (GGroup)this.GetChildAt(3);
    }
	}
}
