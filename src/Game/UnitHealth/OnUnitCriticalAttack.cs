/// <summary>
/// Callback signature that receives the data of one critical attack.
/// </summary>
public delegate void OnUnitCriticalAttack(CriticalAttackData data);
