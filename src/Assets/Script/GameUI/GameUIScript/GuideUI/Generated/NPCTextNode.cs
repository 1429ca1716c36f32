/*
 * Binds the NPC text box component, whose rich text label GuideNodeLayer fills with localized,
 * placeholder-expanded dialog.
 */
namespace GuideUI
{
	using FairyGUI;

	public class NPCTextNode : GComponent
	{
		public GRichTextField npcLabel;

		public const string URL = "ui://8zd6mgzzxe2qx";

		public static NPCTextNode CreateInstance()
		{
			return (NPCTextNode)UIPackage.CreateObject("GuideUI", "NPCTextNode");
		}

		public NPCTextNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Child 1 is the label. Child 0 is not bound.
			this.npcLabel = (FairyGUI.GRichTextField)this.GetChildAt(1);
		}
	}
}
