/// <summary>
/// Handler signature passed the current combo count as an int.
/// </summary>
public delegate void OnComboChanged(int comboCount);
