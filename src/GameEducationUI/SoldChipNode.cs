/*
 * Wrapper exposing child 0 as a generic GComponent, so no other registration is needed for it.
 */
namespace GameEducationUI
{
	public class SoldChipNode : FairyGUI.GComponent
	{
		public FairyGUI.GComponent weaponChipNode;
		public const string URL = "ui://8z69s5wtt1f5d8k";

		public static SoldChipNode CreateInstance()
		{
			return (SoldChipNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "SoldChipNode");
		}

		public SoldChipNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// The cast succeeds for any FairyGUI component at index 0.
			weaponChipNode = (FairyGUI.GComponent)GetChildAt(0);
		}
	}
}
