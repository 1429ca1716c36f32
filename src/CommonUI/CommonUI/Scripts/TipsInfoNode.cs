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
	public class TipsInfoNode:GComponent
	{
		public GImage bg;
		public GTextField titleLabel;
		public GRichTextField contentLabel;
		public TipsInfoBtn infoBtn;
		public const string URL = "ui://qplaitbvmn2otadizn";

		public static TipsInfoNode CreateInstance()
		{
			return (TipsInfoNode)UIPackage.CreateObject("CommonUI", "TipsInfoNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Children are bound by position at indices 0 to 3. Child 3 needs TipsInfoBtn
            // registered, or its cast fails.
            this.bg = (GImage)this.GetChildAt(0);
            this.titleLabel = (GTextField)this.GetChildAt(1);
            this.contentLabel = (GRichTextField)this.GetChildAt(2);
            this.infoBtn = (TipsInfoBtn)this.GetChildAt(3);
    }
	}
}
