/*
 * Wrapper around the game education content that binds a background component and a typed
 * GameEducationNode.
 */
namespace GameEducationUI
{
	public class GameEducationAdapterNode : FairyGUI.GComponent
	{
		public FairyGUI.GComponent bg;
		public GameEducationNode mainNode;
		public const string URL = "ui://8z69s5wttwnd2";

		public static GameEducationAdapterNode CreateInstance()
		{
			return (GameEducationAdapterNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "GameEducationAdapterNode");
		}

		public GameEducationAdapterNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (FairyGUI.GComponent)GetChildAt(0);
			// Requires GameEducationNode to be registered in BindAll. bg, typed as a generic
			// GComponent, needs no registration.
			mainNode = (GameEducationNode)GetChildAt(1);
		}
	}
}
