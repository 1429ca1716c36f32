/// <summary>
/// Holds four string constants used as adventure result keys.
/// </summary>
public class TaskAdventureResultType
{
    public const string over = "over";
    public const string next = "next";
    public const string go = "go";
    public const string prev = "prev";
}
