/// <summary>
/// Callback carrying a health change amount and whether to animate it.
/// </summary>
public delegate void OnChangeCurrentHealth(double change, bool showAni);
