/// <summary>
/// Notification name strings for unlock-system events: data reload, list reload, unlock result and
/// unlock.
/// </summary>
public class UnlockSystemNotification
{
    public const string ReloadData          = "UnlockSystemReloadData";
    public const string ReloadList          = "UnlockSystemReloadList";
    public const string UnlockSystemResult  = "UnlockSystemResult";
    public const string UnlockSystem   = "UnlockSystem";
}
