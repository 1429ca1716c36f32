/// <summary>
/// Callback signature taking one Foe argument and returning nothing.
/// </summary>
public delegate void OnHeroOnAttack(Foe enemy);
