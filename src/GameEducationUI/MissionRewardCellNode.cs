/*
 * Reward cell that binds a page controller plus a component, a loader and a count label.
 */
namespace GameEducationUI
{
	public class MissionRewardCellNode : FairyGUI.GComponent
	{
		public FairyGUI.Controller page;
		public FairyGUI.GComponent chipNode;
		public FairyGUI.GLoader iconNode;
		public FairyGUI.GTextField countLabel;
		public const string URL = "ui://8z69s5wtp4q0d6g";

		public static MissionRewardCellNode CreateInstance()
		{
			return (MissionRewardCellNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "MissionRewardCellNode");
		}

		public MissionRewardCellNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			page = GetControllerAt(0);
			// Child 0 is left unbound. Child 1 is typed only as GComponent, so it needs no
			// registration in BindAll.
			chipNode = (FairyGUI.GComponent)GetChildAt(1);
			iconNode = (FairyGUI.GLoader)GetChildAt(2);
			countLabel = (FairyGUI.GTextField)GetChildAt(3);
		}
	}
}
