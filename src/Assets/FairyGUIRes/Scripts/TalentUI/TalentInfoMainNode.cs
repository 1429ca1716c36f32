/*
 * Outer holder for the talent dialog; CreateInstance yields adapterNode and, through it, the
 * TalentInfoNode, provided the binder ran first.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace TalentUI
{
	public class TalentInfoMainNode : GComponent
	{
		public TalentInfoAdapterNode adapterNode;

		public const string URL = "ui://3wcndse1jodgf";

		public static TalentInfoMainNode CreateInstance()
		{
			return (TalentInfoMainNode)UIPackage.CreateObject("TalentUI", "TalentInfoMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (TalentInfoAdapterNode)this.GetChildAt(0);
		}
	}
}
