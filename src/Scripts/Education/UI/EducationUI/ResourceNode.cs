/*
 * Binds a resource display's controllers and children from its FairyGUI package and holds no logic
 * of its own. Owners such as UserLevelNode fill the labels and switch the controllers.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
	public class ResourceNode : GLabel
	{
		public Controller resourceType;
		public Controller hasLimit;
		public Controller addStatus;
		public GImage bg;
		public GLoader iconNode;
		public GTextField countLabel;
		public GTextField timeLabel;
		public GButton addBtm;
		public const string URL = "ui://i5c3g3lsp98ttadixz";

		public static ResourceNode CreateInstance()
		{
			return (ResourceNode)UIPackage.CreateObject("EducationUI", "ResourceNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Controllers and children are bound by index, so reordering them in the package
			// breaks these casts.
			resourceType = GetControllerAt(0);
			hasLimit = GetControllerAt(1);
			addStatus = GetControllerAt(2);
			bg = (GImage)GetChildAt(0);
			iconNode = (GLoader)GetChildAt(1);
			countLabel = (GTextField)GetChildAt(2);
			timeLabel = (GTextField)GetChildAt(3);
			addBtm = (GButton)GetChildAt(4);
		}
	}
}
