/*
 * Outer rank window whose first child is cast to RankAdapterNode. This cast requires that the rank
 * binder has registered it.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace RankUI
{
	public class RankMainNode : GComponent
	{
		public RankAdapterNode adapterNode;
		public const string URL = "ui://jm7eqeh8odhy0";

		public static RankMainNode CreateInstance()
		{
			return (RankMainNode)UIPackage.CreateObject("RankUI", "RankMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (RankAdapterNode)GetChildAt(0);
		}
	}
}
