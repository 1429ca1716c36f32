/*
 * Registers both start-screen classes so the package creates them instead of plain GComponents.
 */
using FairyGUI;

namespace StartUI
{
	public class StartUIBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(StartNode.URL, typeof(StartNode));
			UIObjectFactory.SetPackageItemExtension(StartAdapterNode.URL, typeof(StartAdapterNode));
		}
	}
}
