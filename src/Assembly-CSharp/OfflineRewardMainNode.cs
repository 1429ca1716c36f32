/*
 * Outer offline-reward window holding one adapter node as its first child. Creating it through
 * UIPackage also builds the nested adapter and reward nodes.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace OfflineRewardUI
{
	public class OfflineRewardMainNode : GComponent
	{
		public OfflineRewardAdapterNode adapterNode;
		public const string URL = "ui://4ujne8btqqb0i";

		public static OfflineRewardMainNode CreateInstance()
		{
			return (OfflineRewardMainNode)UIPackage.CreateObject("OfflineRewardUI", "OfflineRewardMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (OfflineRewardAdapterNode)GetChildAt(0);
		}
	}
}
