/*
 * Label subclass that keeps GLabel behaviour and also binds the image at child 0.
 */
namespace GameEducationUI
{
	public class WeaponAbilityCellNode : FairyGUI.GLabel
	{
		public FairyGUI.GImage iconNode;
		public const string URL = "ui://8z69s5wtgc7od8q";

		public static WeaponAbilityCellNode CreateInstance()
		{
			return (WeaponAbilityCellNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "WeaponAbilityCellNode");
		}

		public WeaponAbilityCellNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// The base call runs first so the label's own parts exist before this lookup.
			iconNode = (FairyGUI.GImage)GetChildAt(0);
		}
	}
}
