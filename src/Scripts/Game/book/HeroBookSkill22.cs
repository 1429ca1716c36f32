/*
 * Keeps an attack bonus on the hero, and shows an effect, only while the hero is at full health.
 * Every 0.1 s, update re-applies the bonus under the "book22" key: realValue × accRate × base
 * attack when health equals max health, otherwise 0.
 */
using FairyGUI;
using Spine.Unity;
using UnityEngine;

public class HeroBookSkill22 : HeroBookSkill
{
    private float _currentDelay;
    private float _delay;
    
    public SkeletonAnimation sa { get; private set; }
    
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_11");
        mainNode.heroLayer.AddChild(sa.graph);
        sa.setAnimation("book1");
        sa.graph.xy = hero.heroNode.xy;

        // Starting at the full delay makes the first update apply the bonus at once.
        _currentDelay = 0.1f;
        _delay = 0.1f;
    }

    public override void update(float dt)
    {
        base.update(dt);
        // Keeps the effect on the hero every frame, even while it is hidden.
        sa.graph.xy = hero.heroNode.xy;
        _currentDelay += dt;
        if (_currentDelay >= _delay)
        {
            _currentDelay = 0;
            double changeValue = 0;
            bool visible = false;
            if ((heroData.maxHealth - heroData.health).isZero())
            {
                changeValue = bookData.realValue * bookData.accRate * heroData.baseAttack;
                visible = true;
            }
            heroData.changeAdditionalAttack(changeValue, false, false, "book22");
            sa.graph.visible = visible;
        }
    }

    public override void stop()
    {
        FairyGUIChild.removeFromParent(sa.graph, true);
        base.stop();
    }
}
