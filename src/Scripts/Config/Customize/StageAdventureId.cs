/// <summary>
/// Holds one integer constant, EndlessAttack, set to 98, for stage adventure ids.
/// </summary>
public class StageAdventureId
{
    public const int EndlessAttack = 98;
}
