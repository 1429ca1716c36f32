/// <summary>
/// Integer ids for notifications; Login uses 1.
/// </summary>
public class UTNotificationId
{
    public const int Login = 1;
}
