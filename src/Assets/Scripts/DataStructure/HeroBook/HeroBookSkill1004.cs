/*
 * Runs a repeating area strike as a state machine driven by update, the hero's attack event and a
 * Spine event. Prepare shows the "eft_book_15" skeleton at half its parent's width and at its
 * parent's height, and waits out "book1". PrepareOver loops "book2" until the hero attacks.
 * StayPrepare then plays "book3", and Stay plays "book4", whose "event.atk.trigger" damages
 * enemies around the hero. When "book4" ends a strike is counted; after _count strikes the skill
 * waits config.cooldown seconds in Cooldown and starts again at Prepare.
 */
using DG.Tweening;
using EducationUI;
using FairyGUI;
using Newtonsoft.Json;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public enum HeroBookSkill1004Status
{
    Prepare,
    PrepareOver,
    StayPrepare,
    Stay,
    Cooldown
}

public class HeroBookSkill1004 : HeroBookSkill
{
    private HeroBookSkill1004Status _status;

    private float _currentDelay;

    private float _delay;

    /// <summary>
    /// Every assignment resets _currentDelay and runs the new state's entry actions. The duration
    /// returned by setAnimation becomes the wait that update checks.
    /// </summary>
    public HeroBookSkill1004Status status 
    {
        get 
        {
            return _status;
        }
        set 
        {
            _status = value;
            _currentDelay = 0;
            if (_status == HeroBookSkill1004Status.Prepare) 
            {
                sa.graph.visible = true;
                textObject.addText("bookSkill1004", Common.LocalizedStringForKey("万剑朝宗"), 0, 0);
                _delay = sa.setAnimation("book1", false);
                // For a 1080 by 1920 parent this gives (540, 1920).
                sa.graph.xy = new Vector2(sa.graph.parent.width * 0.5f, sa.graph.parent.height);
                return;
            }
            else if (_status == HeroBookSkill1004Status.PrepareOver)
            {
                // No _delay is set here, and update has no PrepareOver branch, so this state lasts
                // until onHeroAttackEvent moves it to StayPrepare.
                sa.setAnimation("book2", true);
                return;
            }
            else if (_status == HeroBookSkill1004Status.StayPrepare)
            {
                _delay = sa.setAnimation("book3", false);
                return;
            }
            else if (_status == HeroBookSkill1004Status.Stay)
            {
                _delay = sa.setAnimation("book4", false);
                return;
            }
            else if (_status == HeroBookSkill1004Status.Cooldown) 
            {
                textObject.removeText("bookSkill1004");
                sa.graph.visible = false;
                _delay = bookData.config.cooldown;
                // Clearing the strike counter lets the round after cooldown run a full _count
                // strikes.
                _currentCount = 0;
                return;
            }
        }
    }

    public SkeletonAnimation sa { get; private set; }

    private int _currentCount;

    private int _count;

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        _currentCount = 0;
        _count = bookData.config.count;
        hero.heroAttackEvent += onHeroAttackEvent;
        sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_15", 1);
        sa.graph.visible = false;
        mainNode.battleNode.stageNode.effectUINode.AddChild(sa.graph);
        sa.AnimationState.Event += AnimationStateEvent;
        // With loaded save data the skill starts in Cooldown rather than Prepare.
        if (bookData.loadSaveData) 
        {
            status = HeroBookSkill1004Status.Cooldown;
            return;
        }
        status = HeroBookSkill1004Status.Prepare;
    }

    public override void update(float dt)
    {
        base.update(dt);

        if (_status == HeroBookSkill1004Status.Prepare)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill1004Status.PrepareOver;
            }
        }
        else if (_status == HeroBookSkill1004Status.StayPrepare)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill1004Status.Stay;
            }
        }
        else if (_status == HeroBookSkill1004Status.Stay)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                // The count check follows the increment. With count 2 the skill runs Prepare
                // through Stay twice before Cooldown, and a count of 0 or less still allows one
                // round.
                _currentCount++;
                if (_currentCount >= _count)
                {
                    status = HeroBookSkill1004Status.Cooldown;
                }
                else
                {
                    status = HeroBookSkill1004Status.Prepare;
                }
            }
        }
        else if (_status == HeroBookSkill1004Status.Cooldown)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill1004Status.Prepare;
            }
        }
    }

    public override void stop()
    {
        hero.heroAttackEvent -= onHeroAttackEvent;
        sa.AnimationState.Event -= AnimationStateEvent;
        sa.graph.removeFromParent(true);
        base.stop();
    }

    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
        // Only the target count is refreshed; the state and _currentCount are left as they are.
        _count = bookData.config.count;
    }

    private void AnimationStateEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "event.atk.trigger")
        {
            // Trigger events deal damage only in Stay, after "book3" has finished.
            if (status == HeroBookSkill1004Status.Stay)
            {
                var enemies = unitMgr.activeEnemies();
                foreach (Foe enemy in enemies)
                {
                    if (enemy.assailable == false)
                    {
                        continue;
                    }
                    if (enemy.inScene == false)
                    {
                        continue;
                    }
                    // The range is half the hero layer's width around the hero's x; with a layer
                    // 1000 wide, enemies more than 500 units away horizontally are skipped.
                    if (Mathf.Abs(enemy.node.x - heroNode.x) > mainNode.heroLayer.width * 0.5f) 
                    {
                        continue;
                    }
                    // The damage is baseAttack times realValue times accRate, passed negated as a
                    // health change.
                    enemy.changeHealth(null, -heroData.baseAttack * bookData.realValue * bookData.accRate, 1, bookData.config.id);
                }
            }
        }
    }

    private void onHeroAttackEvent(Unit target, float attackRate)
    {
        if (_status == HeroBookSkill1004Status.PrepareOver)
        {
            status = HeroBookSkill1004Status.StayPrepare;
        }
    }
}
