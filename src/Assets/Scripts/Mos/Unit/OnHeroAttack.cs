/// <summary>
/// Callback signature taking a Unit and a float rate, returning nothing.
/// </summary>
public delegate void OnHeroAttack(Unit unit, float attackRate);
