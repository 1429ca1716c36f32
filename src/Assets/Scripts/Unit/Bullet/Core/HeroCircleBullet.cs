/*
 * Circular hero bullet; its hit radius equals the node width.
 */
using UnityEngine;

public class HeroCircleBullet : HeroBullet
{
    public override void popNode()
    {
        base.popNode();
        bulletType = BulletType.Circle;
        radius = bulletNode.width;
    }
}
