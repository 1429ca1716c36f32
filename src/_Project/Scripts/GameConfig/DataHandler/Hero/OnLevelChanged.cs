/// <summary>
/// Handler signature passed level, exp and a reset flag.
/// </summary>
public delegate void OnLevelChanged(int level, int exp, bool reset);
