/// <summary>
/// Handler signature with no arguments and no result, for kill notifications.
/// </summary>
public delegate void OnKillEnemy();
