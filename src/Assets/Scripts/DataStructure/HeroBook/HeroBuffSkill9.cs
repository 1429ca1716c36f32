/*
 * Shows a shield buff with two "eft_book_19" skeletons, one on the down layer and one in the hero
 * node's parent, both following the hero, plus an "eft_impact_303" hit flash centred on the hero.
 * Entering Prepare jumps straight to Anime1, which fades both skeletons in over a third of a
 * second; Anime2 then holds with no timer. Each hurting health change passes an absorbed amount to
 * changeReal. Once the buff's currentCount reaches its count, Anime3 fades both out, and Over
 * hides them, which is when isDone turns true.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using Spine;
using EducationUI;
using Newtonsoft.Json;
using Spine.Unity;
using FairyGUI;

public enum HeroBuffSkill9Status
{
    None,
    Prepare,
    Anime1,
    Anime2,
    Anime3,
    Over
}

public class HeroBuffSkill9 : HeroBuffSkill
{
    /// <summary>
    /// Priority 2 places this node nearer the hero than the default of 3.
    /// </summary>
    public override int buffPriority
    {
        get
        {
            return 2;
        }
    }


    public SkeletonAnimation upSa { get; private set; }

    public SkeletonAnimation downSa { get; private set; }

    public SkeletonAnimation impact { get; private set; }


    private HeroBuffSkill9Status _status;

    public HeroBuffSkill9Status status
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

            if (_status == HeroBuffSkill9Status.Prepare)
            {
                // The nested assignment moves straight on to Anime1 and its fade-in, so setting
                // Prepare starts the shield at once.
                status = HeroBuffSkill9Status.Anime1;
            }
            else if (_status == HeroBuffSkill9Status.Anime1)
            {
                upSa.setAnimation("up", true);
                downSa.setAnimation("down", true);
                _delay = 0.33333333f;
                upSa.graph.visible = true;
                upSa.skeleton.A = 0f;
                downSa.graph.visible = true;
                downSa.skeleton.A = 0f;
            }
            else if (_status == HeroBuffSkill9Status.Anime3)
            {
                _delay = 0.33333334f;
            }
            else if (_status == HeroBuffSkill9Status.Over)
            {
                upSa.graph.visible = false;
                downSa.graph.visible = false;
            }
        }
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        downSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_19", 1);
        mainNode.downLayer.AddChild(downSa.graph);

        downSa.graph.xy = hero.heroNode.xy;
        downSa.graph.visible = false;

        upSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_19", 1);
        hero.heroNode.parent.AddChild(upSa.graph);

        upSa.graph.xy = hero.heroNode.xy;
        upSa.graph.visible = false;

        impact = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_impact_303", 1);
        this.hero.heroNode.AddChild(impact.graph);

        impact.graph.xy = hero.heroNode.size / 2;
        impact.graph.visible = false;

        hero.heroNode.onPositionChanged.Add(onPositionChanged);

        status = HeroBuffSkill9Status.Prepare;
    }

    public override void update(float dt)
    {
        base.update(dt);
        if (_status == HeroBuffSkill9Status.Prepare)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBuffSkill9Status.Anime1;
            }
        }
        else if (_status == HeroBuffSkill9Status.Anime1)
        {
            _currentDelay += dt;
            upSa.skeleton.A = Mathf.Clamp01((_currentDelay) / (_delay));
            downSa.skeleton.A = upSa.skeleton.A;
            if (_currentDelay >= _delay)
            {
                status = HeroBuffSkill9Status.Anime2;
            }
        }
        else if (_status == HeroBuffSkill9Status.Anime3)
        {
            _currentDelay += dt;
            upSa.skeleton.A = Mathf.Clamp01(1 - (_currentDelay) / (_delay));
            downSa.skeleton.A = upSa.skeleton.A;
            if (_currentDelay >= _delay)
            {
                status = HeroBuffSkill9Status.Over;
            }
        }
    }

    public override void stop()
    {
        hero.heroNode.onPositionChanged.Remove(onPositionChanged);
        // Hides both skeletons before their graphs are removed; if the state is already Over, the
        // setter returns early.
        status = HeroBuffSkill9Status.Over;
        upSa.graph.removeFromParent(true);
        downSa.graph.removeFromParent(true);
        impact.graph.removeFromParent(true);
        base.stop();
    }

    public override bool isDone()
    {
        return status == HeroBuffSkill9Status.Over;
    }

    private void onPositionChanged()
    {
        downSa.graph.xy = hero.heroNode.xy;
        upSa.graph.xy = hero.heroNode.xy;
    }

    public override void changeHealth(HealthObject healthObject)
    {
        if(healthObject.isHurt == false)
        {
            return;
        }
        // Hits during the fade-out are not absorbed, and neither are hits once currentCount
        // exceeds count.
        if (_status == HeroBuffSkill9Status.Anime3)
        {
            return;
        }
        if (buffData.currentCount > buffData.count)
        {
            return;
        }
        impact.runHideActionByAnimation("impact1", 0);
        //生成光罩，吸收固定传害
        double value = buffData.config.value;
        // Values below 10 are a share of baseHealth, so 0.2 with baseHealth 500 gives a cap of
        // 100, while 80 stays a flat 80.
        if (value < 10)
        {
            value *= hero.heroData.baseHealth;
        }
        // realChange is negative for a hurt, so a -150 hit against a cap of 100 gives re = 100,
        // and a -40 hit gives 40.
        double re = Mathd.Min(-healthObject.realChange, value);

        healthObject.changeReal(re);

        // The check comes after the absorption, so the hit that finds currentCount at count is
        // still absorbed before the fade-out starts.
        if (buffData.currentCount >= buffData.count)
        {
            status = HeroBuffSkill9Status.Anime3;
        }
    }
}
