/*
 * Hero bullet that removes itself once it has hit count foes, counted afresh on each pop; with
 * count 1, the first hit ends it.
 */
using UnityEngine;

public class HeroSingleBullet : HeroBullet
{
    public int currentCount { get; private set; }
    public int count { get; private set; }


    public override void popPrepare()
    {
        base.popPrepare();

        count = bulletData.count;
        currentCount = 0;
    }
    public override void beginContact(Unit unit)
    {
        base.beginContact(unit);
        currentCount++;

        if (currentCount >= count)
        {
            deleteDirty();
        }
    }
}
