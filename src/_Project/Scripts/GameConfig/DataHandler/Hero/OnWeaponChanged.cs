/// <summary>
/// Handler signature passed a WeaponUIData instance, returning nothing.
/// </summary>
public delegate void OnWeaponChanged(WeaponUIData weaponData);
