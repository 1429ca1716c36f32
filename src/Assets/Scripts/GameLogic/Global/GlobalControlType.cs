/// <summary>
/// Control modes Normal, Guide and User, numbered 0, 1 and 2.
/// </summary>
public enum GlobalControlType
{
    Normal = 0,
    Guide = 1,
    User = 2,
}
