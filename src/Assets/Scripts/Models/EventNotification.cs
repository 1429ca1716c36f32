/// <summary>
/// Event notification key.
/// </summary>
public class EventNotification
{
    /// <summary>
    /// Each value equals its constant name.
    /// </summary>
    public const string UnlockOver = "UnlockOver";
    public const string RefreshOver = "RefreshOver";
}
