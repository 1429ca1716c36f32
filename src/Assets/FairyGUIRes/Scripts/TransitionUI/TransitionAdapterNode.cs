/*
 * Adapter with no bound children; it exposes only transition 0 so callers can play the animation
 * defined on this item.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace TransitionUI
{
	public class TransitionAdapterNode : GComponent
	{
		public Transition ani;

		public const string URL = "ui://bioigd0snyer0";

		public static TransitionAdapterNode CreateInstance()
		{
			return (TransitionAdapterNode)UIPackage.CreateObject("TransitionUI", "TransitionAdapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			ani = this.GetTransitionAt(0);
		}
	}
}
