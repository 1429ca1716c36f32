/// <summary>
/// Callback type that receives the new invincible state as a boolean.
/// </summary>
public delegate void OnInvincibleChanged(bool invincible);
