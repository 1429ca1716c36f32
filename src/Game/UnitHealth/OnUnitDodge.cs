/// <summary>
/// Callback signature that receives the data describing one dodge.
/// </summary>
public delegate void OnUnitDodge(DodgeData data);
