/*
 * Runs a repeating strike effect as a state machine driven by update, the hero's attack event and
 * a Spine event. Prepare shows the "eft_book_20" skeleton beside the hero and waits out "jump2".
 * PrepareOver loops "hold" until the hero attacks. Stay plays "atk", whose "event.atk.trigger"
 * damages enemies near the effect, and Over plays "jump1" and counts one strike. After _count
 * strikes the skill sits in Cooldown for config.cooldown seconds, then starts again at Prepare.
 */
using DG.Tweening;
using EducationUI;
using FairyGUI;
using Newtonsoft.Json;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public enum HeroBookSkill1003Status
{
    Prepare,
    PrepareOver,
    Stay,
    Cooldown,
    Over
}

public class HeroBookSkill1003 : HeroBookSkill
{
    private HeroBookSkill1003Status _status;

    private float _currentDelay;

    private float _delay;

    /// <summary>
    /// Every assignment runs the new state's entry actions, even when the value is unchanged. The
    /// duration returned by setAnimation becomes the wait that update compares _currentDelay
    /// against.
    /// </summary>
    public HeroBookSkill1003Status status 
    {
        get 
        {
            return _status;
        }
        set 
        {
            _status = value;
            _currentDelay = 0;
            if (_status == HeroBookSkill1003Status.Prepare) 
            {
                sa.graph.visible = true;
                textObject.addText("bookSkill1003", Common.LocalizedStringForKey("独孤九剑"), 0, 0);
                _delay = sa.setAnimation("jump2", false);
                // Places the effect 200 + 100 * r units left or right of the hero, with the side
                // taken from the sign of a second random draw; with r = 0.5 and a negative draw
                // the offset is -250.
                sa.graph.xy = heroNode.xy + new Vector2((200 + 100 * FloatConvert.toCCRandom01()) * ((FloatConvert.toCCRandomMINUS11() < 0 ? -1 : 1)), 0);
                return;
            }
            else if (_status == HeroBookSkill1003Status.PrepareOver)
            {
                sa.setAnimation("hold", true);
                // PrepareOver has no timeout, because update has no branch for it; only
                // onHeroAttackEvent moves it on to Stay.
                _delay = float.MaxValue;
                return;
            }
            else if (_status == HeroBookSkill1003Status.Stay) 
            {
                _delay = sa.setAnimation("atk", false);
                return;
            }
            else if (_status == HeroBookSkill1003Status.Over) 
            {
                _delay = sa.setAnimation("jump1", false);
                return;
            }
            else if (_status == HeroBookSkill1003Status.Cooldown) 
            {
                textObject.removeText("bookSkill1003");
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
        sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_20", 1);
        sa.graph.visible = false;
        sa.skeleton.A = 0.5f;
        mainNode.downLayer.AddChild(sa.graph);
        sa.AnimationState.Event += AnimationStateEvent;
        // With loaded save data the skill starts in Cooldown, so the first round waits
        // config.cooldown seconds.
        if (bookData.loadSaveData) 
        {
            status = HeroBookSkill1003Status.Cooldown;
            return;
        }
        status = HeroBookSkill1003Status.Prepare;
    }

    public override void update(float dt)
    {
        base.update(dt);

        if (_status == HeroBookSkill1003Status.Prepare)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill1003Status.PrepareOver;
            }
        }
        else if (_status == HeroBookSkill1003Status.Stay)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill1003Status.Over;
            }
        }
        else if (_status == HeroBookSkill1003Status.Over)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                // The count check follows the increment. With count 3 the Prepare-to-Over loop
                // runs three times before Cooldown, and a count of 0 or less still allows one
                // round.
                _currentCount++;
                if (_currentCount >= _count) 
                {
                    status = HeroBookSkill1003Status.Cooldown;
                }
                else 
                {
                    status = HeroBookSkill1003Status.Prepare;
                }
            }
        }
        else if (_status == HeroBookSkill1003Status.Cooldown)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill1003Status.Prepare;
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
        // Only the target count is refreshed; the current state and _currentCount carry on.
        _count = bookData.config.count;
    }

    private void AnimationStateEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "event.atk.trigger")
        {
            // Trigger events outside Stay are ignored, so damage lands only during the "atk"
            // animation started by a hero attack.
            if (status == HeroBookSkill1003Status.Stay)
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
                    // Only horizontal distance from the effect counts; with config.size.x = 400,
                    // enemies more than 200 units to either side are skipped.
                    if (Mathf.Abs(enemy.node.x - sa.graph.x) > bookData.config.size.x * 0.5f)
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
        if (_status == HeroBookSkill1003Status.PrepareOver)
        {
            status = HeroBookSkill1003Status.Stay;
        }
    }
}
