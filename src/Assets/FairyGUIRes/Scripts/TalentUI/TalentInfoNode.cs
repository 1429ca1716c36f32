/*
 * Binds five children of the talent panel by index, skipping 1 and 5; the item must have at least
 * 7 children, and any reorder in the editor shifts these positions.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace TalentUI
{
	public class TalentInfoNode : GComponent
	{
		public GImage bg;
		public GLoader iconNode;
		public GTextField titleLabel;
		public GTextField levelLabel;
		public GTextField getDescLabel;

		public const string URL = "ui://3wcndse1jodgg";

		public static TalentInfoNode CreateInstance()
		{
			return (TalentInfoNode)UIPackage.CreateObject("TalentUI", "TalentInfoNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GImage)this.GetChildAt(0);
			// A GLoader, so the icon is shown by setting its url at run time.
			iconNode = (GLoader)this.GetChildAt(2);
			titleLabel = (GTextField)this.GetChildAt(3);
			levelLabel = (GTextField)this.GetChildAt(4);
			getDescLabel = (GTextField)this.GetChildAt(6);
		}
	}
}
