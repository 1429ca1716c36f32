/*
 * Fires a pair of bullets from the book config once per configured interval. One starts 100 units
 * right of and above the hero at angle 0, the other 100 units left of and above it at angle 180.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;

public class HeroBookSkill1009 : HeroBookSkill
{
    float _currentDelay;
    float _delay;

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        _delay = this.bookData.config.interval;
        // Starting the counter full makes the first pair fire on the first update.
        _currentDelay = _delay;
    }

    public override void update(float dt)
    {
        base.update(dt);

        _currentDelay += dt;
        if (_currentDelay >= _delay)
        {
            // Resetting to zero drops the overshoot, so with an interval of 2 and frames of 0.3 s
            // the pairs fire every 2.1 s.
            _currentDelay = 0f;

            HeroBulletData bulletData1 = new HeroBulletData(this.bookData.config.shoot, hero, heroNode.xy + new Vector2(100f, -100f), 0f, false, 1f, false, false);
            unitMgr.createHeroBullet(bulletData1);

            HeroBulletData bulletData2 = new HeroBulletData(this.bookData.config.shoot, hero, heroNode.xy + new Vector2(-100f, -100f), 180f, false, 1f, false, false);
            unitMgr.createHeroBullet(bulletData2);
        }
    }


    public override void stop()
    {
        base.stop();
    }

    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
    }
}
