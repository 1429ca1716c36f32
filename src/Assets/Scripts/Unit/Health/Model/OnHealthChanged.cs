/// <summary>
/// Callback type that receives a health value as a double.
/// </summary>
public delegate void OnHealthChanged(double health);
