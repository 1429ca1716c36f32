
/// <summary>
/// One reward row; the renderer checks bookConfig, then weaponConfig, then objectKeyCount.
/// </summary>
public class GameResultItemData
{
    public BookConfig bookConfig;

    public double gold;

    public WeaponConfig weaponConfig;

    public ObjectKeyCount objectKeyCount;
}
