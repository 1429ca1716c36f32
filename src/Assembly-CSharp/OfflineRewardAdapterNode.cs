/*
 * Wraps an OfflineRewardNode with a close button. It binds both as children at fixed indices when
 * built from package XML. The casts throw if the package layout reorders those children.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace OfflineRewardUI
{
	public class OfflineRewardAdapterNode : GComponent
	{
		public OfflineRewardNode mainNode;
		public GButton closeButton;
		public const string URL = "ui://4ujne8btrj3j1";

		public static OfflineRewardAdapterNode CreateInstance()
		{
			return (OfflineRewardAdapterNode)UIPackage.CreateObject("OfflineRewardUI", "OfflineRewardAdapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			mainNode = (OfflineRewardNode)GetChildAt(0);
			closeButton = (GButton)GetChildAt(1);
		}
	}
}
