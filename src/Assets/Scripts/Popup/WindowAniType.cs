/// <summary>
/// Window animation kind, with explicit integer values starting at Normal = 0.
/// </summary>
public enum WindowAniType
{
    Normal = 0,
    Small = 1,
    Middle = 2,
}
