/*
 * Saves the hero from a lethal hit a limited number of times. willChangeHealth rewrites the hit so
 * health ends at a configured fraction of max, counts the use, and starts a timed invincibility
 * sequence. The status setter runs each state's entry work, and update advances Anime1 (fade in),
 * Anime2 (floating label), Anime3 (hold) and Anime4 (fade out) to Over, which returns to Prepare
 * while uses remain. Uses are saved in bookData, and afterChangeHealth saves game progress once
 * after a trigger.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using FairyGUI;
using Spine.Unity;
using UnityEngine;

public enum HeroBookSkill25Status
{
    None,
    Prepare,
    Anime1,
    Anime2,
    Anime3,
    Anime4,
    Over
}

public class HeroBookSkill25 : HeroBookSkill
{
    public SkeletonAnimation sa { get; private set; }
    
    public double currentCount { get; private set; }

    /// <summary>
    /// Set by willChangeHealth so the save happens after the health change has been applied.
    /// </summary>
    private bool _needSaveData;

    /// <summary>
    /// Text for the floating label; subclasses override it, as they do textKey and playTextAction.
    /// </summary>
    public virtual string damageString
    {
        get
        {
            return Common.LocalizedStringForKey("长者的祝福");
        }
    }

    public virtual string textKey { get { return "bookSkill25"; } }
    
    private HeroBookSkill25Status _status;
    public HeroBookSkill25Status status
    {
        get { return _status; }
        set
        {
            // The equality check stops re-entry. Prepare has no entry work and is the only state
            // in which willChangeHealth acts.
            if (_status == value)
            {
                return;
            }
            _currentDelay = 0;
            _status = value;
            if (_status == HeroBookSkill25Status.Prepare)
            {
            }
            else if (_status == HeroBookSkill25Status.Anime1)
            {
                invincible = true;
                sa.setAnimation("book1");
                _delay = 0.33333334f;
                sa.graph.visible = true;
                sa.skeleton.A = 0;
                GameSoundManager.playSFX(CommonDefine.JinzhongzhaochuxianSFX); //金钟罩出现音效
            }
            else if (_status == HeroBookSkill25Status.Anime2)
            {
                EducationUI.WeaponEffectNode newWeaponEffect = mainNode.popWeaponEffectNode();
                mainNode.heroLayer.AddChild(newWeaponEffect);
                newWeaponEffect.SetPivot(0.5f, 0.5f);
                newWeaponEffect.damageLabel.text = damageString;
                // The label starts at the unit's top edge and floats up 200 units over 1.5 s
                // before it is removed.
                var pos = unit.node.xy - new Vector2(0, unit.node.height);
                newWeaponEffect.xy = pos;
                var sequence = FairyGUIAction.CreateSequence(newWeaponEffect);
                sequence.Append(newWeaponEffect.DoTweenMoveY(newWeaponEffect.y - 200, 1.5f));
                sequence.AppendCallback(FairyGUIAction.removeCallBack(newWeaponEffect));
                _delay = 1;
            }
            else if (_status == HeroBookSkill25Status.Anime3)
            {
                playTextAction();
                // Sized so the four phases add up to effectTime plus invinciblePowerupTime: 1/3 +
                // 1 + this + 1/3. With values of 3 and 0.5, this hold lasts about 1.83 s.
                _delay = bookData.config.effectTime + heroData.invinciblePowerupTime - 0.6666667f - 1;
            }
            else if (_status == HeroBookSkill25Status.Anime4)
            {
                _delay = 0.33333334f;
            }
            else if (_status == HeroBookSkill25Status.Over)
            {
                textObject.removeText(textKey);
                invincible = false;
                sa.graph.visible = false;
                // Once uses run out, the skill stays in Over and no longer triggers.
                if (bookData.realValue > currentCount)
                {
                    status = HeroBookSkill25Status.Prepare;
                }
            }
        }
    }

    private float _currentDelay;
    private float _delay;
    
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_3");
        hero.heroNode.parent.AddChild(sa.graph);
        sa.graph.xy = hero.heroNode.xy;
        sa.graph.visible = false;
        hero.heroNode.onPositionChanged.Add(onPositionChanged);

        _needSaveData = false;
        // Reset before reloadValue so a new run saves a count of 0.
        currentCount = 0f;
        reloadValue();
        status = HeroBookSkill25Status.Prepare;
    }

    public override void update(float dt)
    {
        base.update(dt);

        if (status == HeroBookSkill25Status.Anime1)
        {
            _currentDelay += dt;
            sa.skeleton.A = Mathf.Clamp01(_currentDelay / _delay);
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill25Status.Anime2;
            }
        }
        else if (status == HeroBookSkill25Status.Anime2)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill25Status.Anime3;
            }
        }
        else if (status == HeroBookSkill25Status.Anime3)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill25Status.Anime4;
            }
        }
        else if (status == HeroBookSkill25Status.Anime4)
        {
            _currentDelay += dt;
            sa.skeleton.A = Mathf.Clamp01(1 - _currentDelay / _delay);
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill25Status.Over;
            }
        }
    }

    public override void stop()
    {
        hero.heroNode.onPositionChanged.Remove(onPositionChanged);
        // Clears invincibility and hides the effect before the graph is removed.
        status = HeroBookSkill25Status.Over;
        FairyGUIChild.removeFromParent(sa.graph, true);
        base.stop();
    }

    #region Logic
    private void reloadValue()
    {
        if (bookData.loadSaveData)
        {
            currentCount = bookData.value;
        }
        else
        {
            bookData.saveValue(currentCount);
        }
    }
    #endregion
    #region Event
    private void onPositionChanged()
    {
        sa.graph.xy = hero.heroNode.xy;
    }
    #endregion
    /// <summary>
    /// Empty hook called when Anime3 starts; subclasses fill it in.
    /// </summary>
    public virtual void playTextAction()
    {
    }
    public override void willChangeHealth(HealthObject healthObject)
    {
        base.willChangeHealth(healthObject);
        if (status != HeroBookSkill25Status.Prepare)
        {
            return;
        }

        if (bookData.realValue <= currentCount)
        {
            return;
        }
        
        if (false == healthObject.isHurt)
            return;
        
        var need = healthObject.realChange;

        // Triggers only when the hit would bring health to exactly zero.
        if (Mathd.isZero(need + hero.heroData.health))
        {
            // The -need term cancels the hit, and the rest lifts health to healthRate × maxHealth.
            // With health 40, max 200, rate 0.3 and a change of -40, this gives 40 + (60 - 40) =
            // 60, so the adjusted change is +20 and health ends at 60.
            double changeValue = -need + (bookData.config.healthRate * hero.heroData.maxHealth - hero.heroData.health );
            healthObject.changeReal(changeValue);
            currentCount += 1;
            bookData.saveValue(currentCount);
            _needSaveData = true;

            status = HeroBookSkill25Status.Anime1;
        }
    }

    public override void afterChangeHealth(HealthObject healthObject)
    {
        base.afterChangeHealth(healthObject);
        if (_needSaveData)
        {
            mainData.saveGameProgress();
            _needSaveData = false;
        }
    }
}
