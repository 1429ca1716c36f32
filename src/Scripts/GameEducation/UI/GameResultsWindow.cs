/// <summary>
/// One statistic row, rendered as its title followed directly by value.
/// </summary>
public class GameEndlessResultItemData
{
    public string title;

    public string value;
}
