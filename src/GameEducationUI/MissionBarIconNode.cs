/*
 * Component exposing the image at child index 0 as a field once built. Other children, if any,
 * stay unbound.
 */
namespace GameEducationUI
{
	public class MissionBarIconNode : FairyGUI.GComponent
	{
		public FairyGUI.GImage bar;
		public const string URL = "ui://8z69s5wtjhc1d6n";

		public static MissionBarIconNode CreateInstance()
		{
			return (MissionBarIconNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "MissionBarIconNode");
		}

		public MissionBarIconNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			bar = (FairyGUI.GImage)GetChildAt(0);
		}
	}
}
