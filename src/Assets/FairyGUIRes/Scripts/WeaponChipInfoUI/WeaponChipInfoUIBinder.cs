/*
 * Registers the four weapon-chip classes; it must run before any of them is created, or the typed
 * casts in CreateInstance and in parent ConstructFromXML throw.
 */
using FairyGUI;

namespace WeaponChipInfoUI
{
	public class WeaponChipInfoUIBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(WeaponChipInfoAdapterNode.URL, typeof(WeaponChipInfoAdapterNode));
			UIObjectFactory.SetPackageItemExtension(WeaponChipInfoNode.URL, typeof(WeaponChipInfoNode));
			UIObjectFactory.SetPackageItemExtension(WeaponChipInfoMainNode.URL, typeof(WeaponChipInfoMainNode));
			UIObjectFactory.SetPackageItemExtension(WeaponChipInfoDescNode.URL, typeof(WeaponChipInfoDescNode));
		}
	}
}
