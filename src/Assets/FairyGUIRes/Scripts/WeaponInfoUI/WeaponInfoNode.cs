/*
 * Binds nine children of the weapon panel by index, skipping 1 and 8, so the item needs at least
 * eleven children in the editor's order.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace WeaponInfoUI
{
	public class WeaponInfoNode : GComponent
	{
		public GImage bg;
		public GComponent iconNode;
		public GTextField rateLabel;
		public GTextField effectLabel;
		public GTextField descLabel;
		public GTextField titleLabel;
		public GTextField levelLabel;
		public GTextField getLabel;
		public WeaponInfoDescNode getDescLabel;

		public const string URL = "ui://ac8bu8up9ud02";

		public static WeaponInfoNode CreateInstance()
		{
			return (WeaponInfoNode)UIPackage.CreateObject("WeaponInfoUI", "WeaponInfoNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GImage)this.GetChildAt(0);
			// iconNode stays an untyped GComponent, so callers that need its own children must
			// look them up on it.
			iconNode = (GComponent)this.GetChildAt(2);
			rateLabel = (GTextField)this.GetChildAt(3);
			effectLabel = (GTextField)this.GetChildAt(4);
			descLabel = (GTextField)this.GetChildAt(5);
			titleLabel = (GTextField)this.GetChildAt(6);
			levelLabel = (GTextField)this.GetChildAt(7);
			getLabel = (GTextField)this.GetChildAt(9);
			// This is the WeaponInfoDescNode, not a text field; its label is
			// getDescLabel.getDescLabel.
			getDescLabel = (WeaponInfoDescNode)this.GetChildAt(10);
		}
	}
}
