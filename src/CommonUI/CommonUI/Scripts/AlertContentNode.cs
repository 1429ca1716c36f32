/*
 * Wraps the alert body component and exposes its status controller and five children as typed
 * fields, which are filled by index when the component is built from package XML.
 * SimpleAlertWindow switches the status page and wires the buttons.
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
	public class AlertContentNode:GComponent
	{
		public Controller status;
		public GLabel background;
		public GRichTextField contentLabel;
		public AlertConfirmButton confirmButton;
		public AlertCancelButton cancelButton;
		public GButton closeButton;
		public const string URL = "ui://qplaitbvm5umta7d";

		public static AlertContentNode CreateInstance()
		{
			return (AlertContentNode)UIPackage.CreateObject("CommonUI", "AlertContentNode");
		}

		/// <summary>
		/// Runs the base construction first so the children exist, then binds the fields by
		/// display-list index 0 to 4. Reordering these children in the editor breaks the casts.
		/// </summary>
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            this.status = this.GetControllerAt(0);
            this.background = (GLabel)this.GetChildAt(0);
            this.contentLabel = (GRichTextField)this.GetChildAt(1);
            this.confirmButton = (AlertConfirmButton)this.GetChildAt(2);
            this.cancelButton = (AlertCancelButton)this.GetChildAt(3);
            this.closeButton = (GButton)this.GetChildAt(4);
    }
	}
}
