/*
 * Maps each of the three talent URLs to its class; it must run before any talent item is created,
 * or the casts in CreateInstance and ConstructFromXML fail.
 */
using FairyGUI;

namespace TalentUI
{
	public class TalentUIBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(TalentInfoAdapterNode.URL, typeof(TalentInfoAdapterNode));
			UIObjectFactory.SetPackageItemExtension(TalentInfoMainNode.URL, typeof(TalentInfoMainNode));
			UIObjectFactory.SetPackageItemExtension(TalentInfoNode.URL, typeof(TalentInfoNode));
		}
	}
}
