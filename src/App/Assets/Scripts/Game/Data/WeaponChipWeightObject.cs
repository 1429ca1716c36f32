/*
 * Ties a chapter id and a weapon chip id to a weight inherited from NSWeightObject; reload sets
 * all three together.
 */
using UnityEngine;

public class WeaponChipWeightObject : NSWeightObject
{
    public int chapterId
    {
        get;
        private set;
    }

    public int weaponChipId
    {
        get;
        private set;
    }

    public void reload(int chapterId, int chipId, int weight)
    {
        this.chapterId = chapterId;
        this.weaponChipId = chipId;
        this.weight = weight;
    }
}
