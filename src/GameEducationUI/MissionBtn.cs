namespace GameEducationUI
{
	/// <summary>
	/// Button that binds a state controller, an image and an animation transition.
	/// </summary>
	public class MissionBtn : FairyGUI.GButton
	{
		public FairyGUI.Controller status;
		public FairyGUI.GImage newIcon;
		public FairyGUI.Transition ani;
		public const string URL = "ui://8z69s5wtp4q0d6c";

		public static MissionBtn CreateInstance()
		{
			return (MissionBtn)FairyGUI.UIPackage.CreateObject("GameEducationUI", "MissionBtn");
		}

		public MissionBtn()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Controllers, children and transitions are separate lists, so index 0 here and child
			// index 2 below refer to different collections.
			status = GetControllerAt(0);
			newIcon = (FairyGUI.GImage)GetChildAt(2);
			ani = GetTransitionAt(0);
		}
	}
}
