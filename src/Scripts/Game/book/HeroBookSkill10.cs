/*
 * Fires an extra bullet on every interval-th hero attack, with a one-shot book animation shown at
 * a point mirrored across the hero from its shoot position. startWithUnit subscribes to the attack
 * event and adds the hidden effect graph. stop unsubscribes and removes the graph, so the two
 * calls must pair.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using Spine.Unity;
using UnityEngine;

public class HeroBookSkill10 : HeroBookSkill
{
    public SkeletonAnimation sa { get; private set; }

    public int interval { get; private set; }

    public int currentCount { get; private set; }
    
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        hero.heroAttackEvent += onHeroAttackEvent;
        sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_1");
        sa.graph.visible = false;
        mainNode.heroLayer.AddChild(sa.graph);

        // Floor of the book value. For example, 3.7 gives 3, so attacks 1 and 2 return early and
        // the third fires; at 1 or below every attack fires.
        interval = Mathf.FloorToInt(bookData.firstValueByFloat);
        currentCount = 0;
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void stop()
    {
        hero.heroAttackEvent -= onHeroAttackEvent;
        FairyGUIChild.removeFromParent(sa.graph, true);
        base.stop();
    }

    #region Logic
    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
        // Only interval is re-read here; currentCount keeps its progress toward the next shot.
        interval = Mathf.FloorToInt(bookData.firstValueByFloat);
    }
    #endregion

    #region Event
    private void onHeroAttackEvent(Unit target, float attackRate)
    {
        currentCount++;
        if (currentCount < interval)
            return;
        currentCount=0;
        
        sa.setAnimation("book1", false);

        Vector2 pos = hero.heroNode.GetShoot1Pos(sa.graph.parent);
        // Reflects the shoot x about the hero's x: with the hero at 100 and the shoot point at
        // 130, the effect goes to 70.
        pos.x = hero.heroNode.x - (pos.x - hero.heroNode.x);
        sa.graph.xy = pos;
        
        sa.graph.scaleX = -hero.node.scaleX;
        
        sa.graph.visible = true;
        // The effect always faces opposite the hero's scale, so the bullet heads right (0°) when
        // the effect faces right and left (180°) otherwise.
        var angle = sa.graph.scaleX > 0 ? 0 : 180;
        var bulletData = new HeroBulletData(bookData.config.shoot, hero, sa.graph.xy, angle, false, attackRate);
        var bullet = unitMgr.createHeroBullet(bulletData) as Bullet;
        // The attacked target is passed to excludeContactUnit, so this bullet is set to skip the
        // unit that triggered it.
        bullet.excludeContactUnit(target);
    }
    #endregion
}
