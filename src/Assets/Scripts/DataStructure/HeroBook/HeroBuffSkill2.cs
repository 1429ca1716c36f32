/*
 * On each hero attack, while the buff's currentCount does not exceed its count, rolls toCCRandom01
 * against config.probability and triggers a vampire effect. isDone always returns false, so this
 * skill never reports itself finished.
 */
using FairyGUI;
using UnityEngine;

public class HeroBuffSkill2 : HeroBuffSkill
{
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        hero.heroAttackEvent += onHeroAttackEvent;
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void stop()
    {
        hero.heroAttackEvent -= onHeroAttackEvent;
        base.stop();
    }

    public override bool isDone()
    {
        return false;
    }

    private void onHeroAttackEvent(Unit target, float attackRate)
    {
        if (buffData.currentCount > buffData.count) 
        {
            return;
        }

        if (FloatConvert.toCCRandom01() <= buffData.config.probability)
        {
            double value = buffData.config.value;
            // Values below 10 go to triggerVampireRate and the rest to triggerVampire, so 0.1 uses
            // the rate call and 50 uses the other.
            if (buffData.config.value < 10)
            {
                hero.triggerVampireRate(value);
            }
            else
            {
                hero.triggerVampire(value);
            }
        }
    }
}
