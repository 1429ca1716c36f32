/*
 * Heals the hero by base health times the book's current value on a repeating cycle. The status
 * setter chains Prepare into PrepareOver, which heals and then moves to Stay. Update counts Stay
 * for the fixed animation time, then Cooldown for the rest of the configured cooldown, before
 * looping back to Prepare.
 */
using DG.Tweening;
using FairyGUI;
using Spine.Unity;
using UnityEngine;

public enum HeroBookSkill19Status
{
    Prepare,
    PrepareOver,
    Stay,
    Cooldown
}

public class HeroBookSkill19 : HeroBookSkill
{
    private float _animeTime;
    private HeroBookSkill19Status _status;
    public HeroBookSkill19Status status
    {
        get { return _status; }
        set
        {
            _status = value;
            _currentDelay = 0;
            if (_status == HeroBookSkill19Status.Prepare)
            {
                status = HeroBookSkill19Status.PrepareOver;
            }
            else if (_status == HeroBookSkill19Status.PrepareOver)
            {
                // No heal happens while the hero is inactive, but the cycle still moves on to
                // Stay.
                if(hero.active)
                {
                    hero.changeHealth(null, heroData.baseHealth * bookData.currentValue, 1);
                    textObject.addText("bookSkill19", Common.LocalizedStringForKey(bookData.config.objectConfig.Title), 0);
                }
                status = HeroBookSkill19Status.Stay;
            }
            else if (_status == HeroBookSkill19Status.Stay)
            {
                _delay = _animeTime;
            }
            else if (_status == HeroBookSkill19Status.Cooldown)
            {
                textObject.removeText("bookSkill19");
                // Cooldown is shortened by the Stay time so a full cycle equals the configured
                // cooldown: 10 s gives 1.5 s of Stay plus 8.5 s of Cooldown.
                _delay = bookData.config.cooldown - _animeTime;
            }
        }
    }

    private float _currentDelay;
    private float _delay;

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        
        _animeTime = 1.5f;
        // A resumed save starts in Stay, which skips the immediate heal.
        if (bookData.loadSaveData)
        {
            status = HeroBookSkill19Status.Stay;
        }
        else
        {
            status = HeroBookSkill19Status.Prepare;
        }
    }

    public override void update(float dt)
    {
        base.update(dt);

        if (status == HeroBookSkill19Status.Stay)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill19Status.Cooldown;
            }
        }
        else if (status == HeroBookSkill19Status.Cooldown)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill19Status.Prepare;
            }
        }
    }

    public override void stop()
    {
        base.stop();
    }
}
