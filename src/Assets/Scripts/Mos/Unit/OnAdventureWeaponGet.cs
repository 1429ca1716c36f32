/// <summary>
/// Callback signature taking one WeaponInstanceData and returning nothing.
/// </summary>
public delegate void OnAdventureWeaponGet(WeaponInstanceData weaponData);
