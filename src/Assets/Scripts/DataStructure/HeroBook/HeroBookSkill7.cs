/*
 * Cycles a timed invincibility shown by the "eft_book_3" skeleton, which follows the hero's node.
 * Prepare waits config.interval. Anime1 sets invincible, plays "book1" and a sound, and fades the
 * skeleton in over a third of a second. Anime2 holds, and Anime3 fades it out over a third of a
 * second. Over clears invincible, hides the graph and at once re-enters Prepare. Each invincible
 * defense by the hero reports the "useBook" and "invincibleDefense" battle tasks.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;
using EducationUI;
using Spine.Unity;
using FairyGUI;
using Newtonsoft.Json;

public enum HeroBookSkill7Status
{
    None,
    Prepare,
    Anime1,
    Anime2,
    Anime3,
    Over
}

public class HeroBookSkill7 : HeroBookSkill
{
    public SkeletonAnimation sa { get; private set; }

    private float _currentDelay;

    private float _delay;

    private HeroBookSkill7Status _status;

    public HeroBookSkill7Status status
    {
        get
        {
            return _status;
        }

        set
        {
            // Assigning the current state again is ignored, so entry actions run once per
            // transition; because Over immediately sets Prepare, status never stays at Over.
            if (_status == value)
            {
                return;
            }
            _currentDelay = 0;
            _status = value;

            if (_status == HeroBookSkill7Status.Prepare)
            {
                _delay = bookData.config.interval;
            }
            else if (_status == HeroBookSkill7Status.Anime1) 
            {
                invincible = true;
                sa.setAnimation("book1", true);
                _delay = 0.33333334f;
                sa.graph.visible = true;
                sa.skeleton.A = 0f;
                GameSoundManager.playSFX(CommonDefine.JinzhongzhaochuxianSFX);
            }
            else if (_status == HeroBookSkill7Status.Anime2) 
            {
                // The hold is the book's value plus the hero's invinciblePowerupTime minus the two
                // fades; 3 + 0 - 0.667 = 2.333 s gives about 3 s of invincibility in all. A result
                // at or below zero ends the hold on the next update.
                _delay = bookData.realValueByFloat + heroData.invinciblePowerupTime - 0.6666667f;
            }
            else if (_status == HeroBookSkill7Status.Anime3) 
            {
                _delay = 0.33333333f;
            }
            else if (_status == HeroBookSkill7Status.Over) 
            {
                invincible = false;
                sa.graph.visible = false;
                status = HeroBookSkill7Status.Prepare;
            }
        }
    }


    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_3", 1);
        hero.heroNode.parent.AddChild(sa.graph);

        hero.triggerInvincibleDefenseEvent += triggerInvincibleDefenseEvent;

        sa.graph.xy = hero.heroNode.xy;
        sa.graph.visible = false;

        hero.heroNode.onPositionChanged.Add(onPositionChanged);

        status = HeroBookSkill7Status.Prepare;
    }

    public override void update(float dt)
    {
        base.update(dt);
        if (_status == HeroBookSkill7Status.Prepare) 
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay) 
            {
                status = HeroBookSkill7Status.Anime1;
            }
        }
        else if(_status == HeroBookSkill7Status.Anime1)
        {
            _currentDelay += dt;
            // Alpha rises linearly; halfway through the 0.333 s the skeleton is at 0.5.
            sa.skeleton.A = Mathf.Clamp01((_currentDelay) / (_delay));
            if (_currentDelay >= _delay) 
            {
                status = HeroBookSkill7Status.Anime2;
            }
        }
        else if (_status == HeroBookSkill7Status.Anime2)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill7Status.Anime3;
            }
        }
        else if (_status == HeroBookSkill7Status.Anime3)
        {
            _currentDelay += dt;
            // Alpha falls linearly from 1 to 0 over the same third of a second.
            sa.skeleton.A = Mathf.Clamp01(1 - (_currentDelay) / (_delay));
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill7Status.Over;
            }
        }
    }

    public override void stop()
    {
        hero.triggerInvincibleDefenseEvent -= triggerInvincibleDefenseEvent;
        hero.heroNode.onPositionChanged.Remove(onPositionChanged);
        // Going through Over clears invincible and hides the graph before the graph is removed;
        // the setter then leaves the state at Prepare.
        status = HeroBookSkill7Status.Over;
        sa.graph.removeFromParent(true);
        base.stop();
    }

    private void onPositionChanged()
    {
        sa.graph.xy = hero.heroNode.xy;
    }


    private void triggerInvincibleDefenseEvent()
    {
        mainData.updateBattleTask("useBook", 1, bookData.config.id);
        mainData.updateBattleTask("invincibleDefense", 1);
    }
}
