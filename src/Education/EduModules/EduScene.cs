/// <summary>
/// Holds the two scene names, main and event, as string constants.
/// </summary>
public class EduScene
{
    public const string Main = "main";
    public const string Event = "event"; // 活动场景
}
