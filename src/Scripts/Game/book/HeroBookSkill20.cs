/*
 * Heals the hero once a second for up to a configured count of ticks, then waits a cooldown before
 * starting again. A hit on the hero stops the run early. Entering Stay performs the heal, so
 * update re-assigns Stay each second to repeat it; the setter has no equality check, which lets
 * the same state be re-entered. The attacked event cuts Stay short by switching to Cooldown.
 */
using DG.Tweening;
using FairyGUI;
using Spine.Unity;
using UnityEngine;

public enum HeroBookSkill20Status
{
    Prepare,
    PrepareOver,
    Stay,
    Cooldown
}

public class HeroBookSkill20 : HeroBookSkill
{
    private HeroBookSkill20Status _status;
    public HeroBookSkill20Status status
    {
        get { return _status; }
        set
        {
            _status = value;
            _currentDelay = 0;
            if (_status == HeroBookSkill20Status.Prepare)
            {
                status = HeroBookSkill20Status.PrepareOver;
            }
            else if (_status == HeroBookSkill20Status.PrepareOver)
            {
                _delay = 1f;
                _currentCount = 0;
                _count = bookData.config.count;
                textObject.addText("bookSkill20", Common.LocalizedStringForKey(bookData.config.objectConfig.Title), 0);
                status = HeroBookSkill20Status.Stay;
            }
            else if (_status == HeroBookSkill20Status.Stay)
            {
                // Each entry into Stay heals once and counts it, including the first entry from
                // PrepareOver.
                hero.changeHealth(null, heroData.baseHealth * bookData.currentValue, 1);
                _currentCount++;
            }
            else if (_status == HeroBookSkill20Status.Cooldown)
            {
                textObject.removeText("bookSkill20");
                _delay = bookData.config.cooldown;
            }
        }
    }

    private float _currentDelay;
    private float _delay;
    private int _currentCount;
    private int _count;

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        hero.unitOnAttackedEvent += onAttackedEvent;
        if (bookData.loadSaveData)
        {
            // A resumed save waits one full cooldown before the first heal.
            status = HeroBookSkill20Status.Cooldown;
        }
        else
        {
            status = HeroBookSkill20Status.Prepare;
        }
    }

    public override void update(float dt)
    {
        base.update(dt);
        
        if (_status == HeroBookSkill20Status.Stay)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                // With a count of 5, heals land at 0, 1, 2, 3 and 4 s and Cooldown starts at 5 s.
                // A count of 0 still heals once.
                if (_currentCount >= _count)
                {
                    status = HeroBookSkill20Status.Cooldown;
                }
                else
                {
                    status = HeroBookSkill20Status.Stay;
                }
            }
        }
        else if (_status == HeroBookSkill20Status.Cooldown)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                // If the unit is inactive when the cooldown ends, a full new cooldown starts
                // instead of a heal run.
                if (unit.active)
                {
                    status = HeroBookSkill20Status.Prepare;
                }
                else
                {
                    status = HeroBookSkill20Status.Cooldown;
                }
            }
        }
    }

    public override void stop()
    {
        hero.unitOnAttackedEvent -= onAttackedEvent;
        base.stop();
    }

    #region Event
    void onAttackedEvent(Unit target)
    {
        // Attacks during Cooldown are ignored; they only end an active heal run.
        if (status == HeroBookSkill20Status.Stay)
        {
            status = HeroBookSkill20Status.Cooldown;
        }
    }
    #endregion
}
