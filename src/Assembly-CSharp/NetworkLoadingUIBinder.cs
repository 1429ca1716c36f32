/*
 * Maps the loading overlay's package URL to NetworkLoadingNode so package creation builds that
 * class.
 */
using FairyGUI;

namespace NetworkLoadingUI
{
	public class NetworkLoadingUIBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(NetworkLoadingNode.URL, typeof(NetworkLoadingNode));
		}
	}
}
