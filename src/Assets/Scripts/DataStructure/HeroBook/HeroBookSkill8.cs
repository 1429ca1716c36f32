/*
 * Raises the hero's attack in proportion to missing health. On every health change the previous
 * bonus is withdrawn and (maxHealth - health) / maxHealth times realValue is applied. The
 * "eft_book_4" skeleton, kept on the hero's position, is visible only while health is below
 * maximum. Prepare loops "book1"; Anime has no entry action, and update adds nothing to the base.
 */
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using Spine.Unity;
using UnityEngine;

public enum HeroBookSkill8Status
{
    None,
    Prepare,
    Anime,
    Over
}

public class HeroBookSkill8 : HeroBookSkill
{
    public SkeletonAnimation sa { get; private set; }

    public double attackRate { get; private set; }

    private float _currentDelay;

    private float _delay;

    private HeroBookSkill8Status _status;

    public HeroBookSkill8Status status
    {
        get
        {
            return _status;
        }

        set
        {
            if (_status == value) 
            {
                return;
            }
            _currentDelay = 0;
            _status = value;

            if (_status == HeroBookSkill8Status.Prepare)
            {
                sa.setAnimation("book1",true);
            }
            else if (_status == HeroBookSkill8Status.Anime)
            {
                
            }
            else if (_status == HeroBookSkill8Status.Over) 
            {
                sa.graph.visible = false;
            }
        }
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_4", 1);
        hero.heroNode.parent.AddChild(sa.graph);

        sa.graph.xy = hero.heroNode.xy;
        sa.graph.visible = false;

        hero.heroData.changeHealthEvent += reloadHealth;
        hero.heroNode.onPositionChanged.Add(onPositionChanged);

        status = HeroBookSkill8Status.Prepare;
        // Applies the bonus for the current health once; the first resetAttack passes 0 because
        // attackRate starts at 0.
        reloadHealth(hero.heroData.health);
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void stop()
    {
        resetAttack();
        hero.heroData.changeHealthEvent -= reloadHealth;
        hero.heroNode.onPositionChanged.Remove(onPositionChanged);
        // Going through Over hides the graph before it is removed.
        status = HeroBookSkill8Status.Over;
        sa.graph.removeFromParent(true);
        base.stop();
    }

    public void reloadHealth(double health)
    {
        resetAttack();
        // p is clamped at 0, so health above maximum gives no negative bonus. With maxHealth 1000,
        // health 250 and realValue 2, p = 0.75 and attackRate = 1.5.
        double p = Mathd.Max(0, (hero.heroData.maxHealth - health) / (hero.heroData.maxHealth));
        attackRate = p * bookData.realValue;
        hero.heroData.changeAdditionalAttackRate(attackRate, false, true, "base");
        sa.graph.visible = hero.heroData.maxHealth > health;
    }

    private void resetAttack()
    {
        // Passing the negated last bonus offsets it before reloadHealth applies a new one, and
        // stop uses it to withdraw the bonus.
        hero.heroData.changeAdditionalAttackRate(-attackRate, false, true, "base");
    }

    private void onPositionChanged()
    {
        sa.graph.xy = hero.heroNode.xy;
    }
}
