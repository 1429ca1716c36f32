/// <summary>
/// Callback signature that receives the unit that made the attack.
/// </summary>
public delegate void OnUnitOnAttacked(Unit sourceUnit);
