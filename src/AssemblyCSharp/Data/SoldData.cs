/// <summary>
/// Holds one sell offer for a weapon chip. generateOrder sets the pool, the chip id, a gold reward,
/// and a chip cost keyed by "weaponChip" plus the id, then caches the cost's object config.
/// </summary>
public class SoldData
{
    public int pool { get; private set; }
    public int weaponChipId { get; private set; }
    public ObjectKeyCount reward { get; private set; }
    public ObjectKeyCount cost { get; private set; }
    public int gold { get; private set; }

    public bool soldOut = false;
    public ObjectConfig costObjConfig { get; private set; }

    public void generateOrder(int poolId, int weaponChipId, double chipCount, double gold)
    {
        pool = poolId;
        this.weaponChipId = weaponChipId;

        reward = new ObjectKeyCount("resourceGold", gold);
        cost = new ObjectKeyCount("weaponChip" + weaponChipId, chipCount);

        costObjConfig = cost.ObjectConfig;
    }
}
