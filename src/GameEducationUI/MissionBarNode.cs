/*
 * Progress bar subclass that keeps the standard FairyGUI bar behaviour and also binds a background
 * image and a count label.
 */
namespace GameEducationUI
{
	public class MissionBarNode : FairyGUI.GProgressBar
	{
		public FairyGUI.GImage bg;
		public FairyGUI.GTextField countLabel;
		public const string URL = "ui://8z69s5wtp4q0d69";

		public static MissionBarNode CreateInstance()
		{
			return (MissionBarNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "MissionBarNode");
		}

		public MissionBarNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			// The base call sets up the progress-bar parts before the fields are bound. Child 1 is
			// skipped.
			base.ConstructFromXML(xml);

			bg = (FairyGUI.GImage)GetChildAt(0);
			countLabel = (FairyGUI.GTextField)GetChildAt(2);
		}
	}
}
