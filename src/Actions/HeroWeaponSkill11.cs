/*
 * Gives the hero a limited number of rescues from a hit that would bring health to zero, each
 * followed by timed invincibility shown by a Spine effect. willChangeHealth catches the hit in the
 * Prepare state, adjusts it, counts and saves the use, and moves status to Anime1. update then
 * drives Anime1 (fade in), Anime2 (hold) and Anime3 (fade out), while the status setter applies
 * each state's timer, visibility and invincibility. Reaching Over switches straight back to
 * Prepare, and the use count is stored on the weapon so a reload can restore it.
 */
using UnityEngine;
using System.Collections.Generic;
using EducationUI;
using FairyGUI;
using DG.Tweening;
using Spine.Unity;

public enum HeroWeaponSkill11Status
{
    Prepare,
    Anime1,
    Anime2,
    Anime3,
    Over,
}

public class HeroWeaponSkill11 : HeroWeaponSkill
{
    /// <summary>
    /// Defaults to Prepare, the first enum member.
    /// </summary>
    private HeroWeaponSkill11Status _status;

    public double currentCount { get; private set; }
    public SkeletonAnimation sa { get; private set; }
    public HeroWeaponSkill11Status status
    {
        get { return _status; }
        set
        {
            // Setting the same state is ignored, so the timer is not reset; every real change
            // restarts _currentDelay.
            if (_status == value) return;

            _currentDelay = 0f;
            _status = value;

            if (_status == HeroWeaponSkill11Status.Anime1)
            {
                triggerTextEffect(Common.LocalizedStringForKey("锁血"), 0.7f, 1f, "heal");
                invincible = true;
                sa.setAnimation("book1", true, 0, 0f);
                _delay = 0.33333334f;
                sa.graph.visible = true;
                sa.skeleton.A = 0f;
                GameSoundManager.playSFX(CommonDefine.JinzhongzhaochuxianSFX);
            }
            else if (_status == HeroWeaponSkill11Status.Anime2)
            {
                // Hold time is what remains of the effect after the two 1/3 s fades: effectTime 3
                // and powerup time 1 give 4 − 0.667 = 3.333 s, for 4 s in all.
                _delay = skillData.skill.effectTime + heroData.invinciblePowerupTime - 0.333333343f * 2f;
            }
            else if (_status == HeroWeaponSkill11Status.Anime3)
            {
                _delay = 0.33333334f;
            }
            else if (_status == HeroWeaponSkill11Status.Over)
            {
                invincible = false;
                sa.graph.visible = false;
                // The nested assignment runs the setter again, so Over never stays set and a later
                // hit can trigger another use.
                status = HeroWeaponSkill11Status.Prepare;
            }
        }
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        currentCount = 0;
        reloadValue();

        sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_3", 1f);

        (this.hero.heroNode.parent as GComponent).AddChild(sa.graph);
        sa.graph.xy = hero.heroNode.xy;
        sa.graph.visible = false;

        hero.heroNode.onPositionChanged.Add(onPositionChanged);

        // _status already starts at Prepare, so this assignment returns at the equality check.
        status = HeroWeaponSkill11Status.Prepare;
    }

    void reloadValue()
    {
        // When saved data is loaded, the used count is restored; otherwise the fresh count of 0 is
        // written over any stored value.
        if (weaponData.loadSaveData)
        {
            currentCount = this.value;
        }
        else
        {
            saveValue(currentCount);
        }
    }

    public override void update(float dt)
    {
        base.update(dt);

        if (_status == HeroWeaponSkill11Status.Anime1)
        {
            _currentDelay += dt;
            // Alpha rises from 0 to 1 across the 1/3 s.
            this.sa.skeleton.A = Mathf.Clamp01(_currentDelay / _delay);
            if (_currentDelay >= _delay)
            {
                status = HeroWeaponSkill11Status.Anime2;
            }
        }
        else if (_status == HeroWeaponSkill11Status.Anime2)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroWeaponSkill11Status.Anime3;
            }
        }
        else if (_status == HeroWeaponSkill11Status.Anime3)
        {
            _currentDelay += dt;
            // Alpha falls from 1 back to 0 as the timer runs.
            this.sa.skeleton.A = Mathf.Clamp01(1 - _currentDelay / _delay);
            if (_currentDelay >= _delay)
            {
                status = HeroWeaponSkill11Status.Over;
            }
        }
    }

    public override void stop()
    {
        hero.heroNode.onPositionChanged.Remove(onPositionChanged);

        FairyGUIChild.removeFromParent(sa.graph, true);
        invincible = false;
        base.stop();
    }

    public override bool isDone()
    {
        return false;
    }

    public override void willChangeHealth(HealthObject healthObject)
    {
        // Only triggers while idle, so hits during the animation pass through unchanged.
        if (status != HeroWeaponSkill11Status.Prepare) return;

        //已经用完了
        if (skillData.skillValue <= currentCount) return;
        // Only hurting changes are considered; heals pass through.
        if (!healthObject.isHurt) return;

        double change = healthObject.realChange;
        // Triggers when the change plus current health is zero by Mathd.isZero; with health 50 and
        // a change of −50, the amount passed to changeReal is 50 − 50 + 1 = 1.
        if (Mathd.isZero(change + hero.heroData.health))
        {
            healthObject.changeReal(-change - hero.heroData.health + 1f);

            currentCount += 1f;
            saveValue(currentCount);

            status = HeroWeaponSkill11Status.Anime1;
        }
    }

    void onPositionChanged()
    {
        this.sa.graph.xy = hero.heroNode.xy;
    }
}
