/*
 * Turns every interval-th hero attack into an extra cannon shot. onHeroAttackEvent counts attacks,
 * and when the count reaches interval it plays the "book1" effect at the hero's shoot point and
 * fires a bullet the way the hero faces. interval is the floored first value of the book data and
 * is read again on resetElapsed.
 */
using System.Collections.Generic;
using FairyGUI;
using Spine.Unity;
using UnityEngine;

/* 
 * 锦囊[战]
 * 常攻变身火炮
 */
public class HeroBookSkill3 : HeroBookSkill
{
    public SkeletonAnimation sa { get; private set; }

    public int interval { get; private set; }

    public int currentCount { get; private set; }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        this.hero.heroAttackEvent += this.onHeroAttackEvent;

        this.sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_1");
        this.sa.graph.visible = false;
        this.mainNode.heroLayer.AddChild(this.sa.graph);

        // Floored, so 3.7 gives 3; a value of 1 or less makes every attack fire.
        this.interval = Mathf.FloorToInt(this.bookData.firstValueByFloat);
        this.currentCount = 0;
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void stop()
    {
        this.hero.heroAttackEvent -= this.onHeroAttackEvent;
        this.sa.graph.removeFromParent(true);
        base.stop();
    }

    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
        this.interval = Mathf.FloorToInt(this.bookData.firstValueByFloat);
    }

    private void onHeroAttackEvent(Unit target, float attackRate)
    {
        this.currentCount++;

        // Example: interval 3 makes attacks one and two return here, and the third fires.
        if (this.currentCount < this.interval)
        {
            return;
        }

        // resetElapsed does not clear this counter, so progress toward the next shot carries over.
        this.currentCount = 0;

        this.sa.setAnimation("book1", false, 0);

        this.sa.graph.xy = this.hero.heroNode.GetShoot1Pos(this.sa.graph.parent);
        // Copying the hero's scaleX mirrors the effect and also sets the bullet direction below.
        this.sa.graph.scaleX = this.hero.node.scaleX;
        this.sa.graph.visible = true;

        var direction = this.sa.graph.scaleX > 0 ? 0 : 180;
        // The bullet uses the triggering attack's attackRate.
        var data = new HeroBulletData(
            this.bookData.config.shoot, this.hero, this.sa.graph.xy, direction, false, attackRate);
        var unit = this.unitMgr.createHeroBullet(data) as Bullet;
        // The unit this attack was aimed at is excluded from the bullet's contacts.
        unit.excludeContactUnit(target);
    }
}
