/*
 * Registers the four weapon-info classes so the package builds them typed; run it before
 * WeaponInfoMainNode.CreateInstance, whose nested casts depend on every mapping.
 */
using FairyGUI;

namespace WeaponInfoUI
{
	public class WeaponInfoUIBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(WeaponInfoAdapterNode.URL, typeof(WeaponInfoAdapterNode));
			UIObjectFactory.SetPackageItemExtension(WeaponInfoNode.URL, typeof(WeaponInfoNode));
			UIObjectFactory.SetPackageItemExtension(WeaponInfoMainNode.URL, typeof(WeaponInfoMainNode));
			UIObjectFactory.SetPackageItemExtension(WeaponInfoDescNode.URL, typeof(WeaponInfoDescNode));
		}
	}
}
