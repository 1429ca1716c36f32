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
	public class IAPTransactionRewardIconNode1:GComponent
	{
		public GImage bg;
		public GLoader iconNode;
		public GTextField countLabel;
		public GTextField nameLabel;
		public const string URL = "ui://qplaitbvs3i4tadizc";

		public static IAPTransactionRewardIconNode1 CreateInstance()
		{
			return (IAPTransactionRewardIconNode1)UIPackage.CreateObject("CommonUI", "IAPTransactionRewardIconNode1");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Children are bound by position: image, loader, count, then name at indices 0 to 3.
            this.bg = (GImage)this.GetChildAt(0);
            this.iconNode = (GLoader)this.GetChildAt(1);
            this.countLabel = (GTextField)this.GetChildAt(2);
            this.nameLabel = (GTextField)this.GetChildAt(3);
    }
	}
}
