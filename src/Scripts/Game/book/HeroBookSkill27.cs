/*
 * Fires a volley of bomb bullets when the hero's back-start event arrives in Prepare, spaced by
 * the configured interval, then waits the cooldown before it can fire again. Entering Stay fires
 * one bomb and counts it, so update re-assigns Stay each interval. Reaching the count switches to
 * Cooldown from inside the setter. While book 1008 is active as a combo, its config supplies the
 * shot and the attack rate.
 */
using System.Collections.Generic;
using UnityEngine;

public enum HeroBookSkill27Status
{
    Prepare,
    Stay,
    Cooldown
}

public class HeroBookSkill27 : HeroBookSkill
{
    private HeroBookSkill27Status _status;
    public HeroBookSkill27Status status
    {
        get { return _status; }
        set
        {
            _status = value;
            _currentDelay = 0;
            if (_status == HeroBookSkill27Status.Prepare)
            {
                _currentCount = 0;
            }
            else if (_status == HeroBookSkill27Status.Stay)
            {
                _delay = bookData.config.interval;
                _currentCount++;
                createBombBullet();
                // With a count of 3 and an interval of 0.5, bombs fire at 0, 0.5 and 1 s, and
                // Cooldown starts right after the third. A count of 0 or 1 still fires one bomb.
                if (_currentCount >= _count)
                {
                    status = HeroBookSkill27Status.Cooldown;
                }
            }
            else if (_status == HeroBookSkill27Status.Cooldown)
            {
                _delay = bookData.config.cooldown;
            }
        }
    }

    private float _currentDelay;
    private float _delay;
    private int _currentCount;
    private int _count;
    private BookData _book1008Data;

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        hero.heroBackStartEvent += heroBackStartEvent;
        // The cast truncates: 3.9 gives 3.
        _count = (int)bookData.realValue;
        checkComboSkill(1008);
        // A resumed save begins in Cooldown, so the first volley waits a full cooldown.
        if (bookData.loadSaveData)
        {
            status = HeroBookSkill27Status.Cooldown;
        }
        else
        {
            status = HeroBookSkill27Status.Prepare;
        }
    }

    public override void update(float dt)
    {
        base.update(dt);

        if (_status == HeroBookSkill27Status.Stay)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill27Status.Stay;
            }
        }
        else if (_status == HeroBookSkill27Status.Cooldown)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill27Status.Prepare;
            }
        }
    }

    public override void stop()
    {
        _book1008Data = null;
        hero.heroBackStartEvent -= heroBackStartEvent;
        base.stop();
    }

    #region Logic
    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
        _count = (int)bookData.realValue;
    }
    #endregion

    #region Event
    private void heroBackStartEvent()
    {
        // Events outside Prepare are ignored, so volleys cannot overlap.
        if (_status == HeroBookSkill27Status.Prepare)
        {
            status = HeroBookSkill27Status.Stay;
        }
    }
    #endregion
    #region ComboSkill
    public override void startComboSkill(BookData bookData, int bookId)
    {
        if (bookId == 1008)
        {
            _book1008Data = bookData;
        }
    }
    
    public override void stopComboSkill(BookData bookData, int bookId)
    {
        if (bookId == 1008)
        {
            _book1008Data = null;
        }
    }
    #endregion
    public void createBombBullet()
    {
        // The combo config changes the shot and attack rate, while accRate and the source id below
        // stay this book's own.
        var config = _book1008Data == null ? bookData.config : _book1008Data.config;
        var pos = heroNode.xy;
        var bulletData = new HeroBulletData(config.shoot, hero, pos, 0, false, config.attackRate * bookData.accRate, false, false);
        bulletData.updateSource(1, bookData.config.id);
        unitMgr.createHeroBullet(bulletData);
    }
}
