/// <summary>
/// Callback type with no parameters, used for a unit death.
/// </summary>
public delegate void OnUnitDead();
