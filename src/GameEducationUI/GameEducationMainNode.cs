/*
 * Root view of the GameEducationUI package. Once FairyGUI has built it from the package XML, it
 * exposes its first child as a typed GameEducationAdapterNode.
 */
namespace GameEducationUI
{
	public class GameEducationMainNode : FairyGUI.GComponent
	{
		public GameEducationAdapterNode adapterNode;
		public const string URL = "ui://8z69s5wttwnd1";

		public static GameEducationMainNode CreateInstance()
		{
			// The cast works only after GameEducationUIBinder.BindAll has registered this class
			// under the URL constant above.
			return (GameEducationMainNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "GameEducationMainNode");
		}

		public GameEducationMainNode()
		{
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (GameEducationAdapterNode)GetChildAt(0);
		}
	}
}
