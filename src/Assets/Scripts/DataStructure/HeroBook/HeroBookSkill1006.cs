/*
 * Multiplies the hero's backAtkRate by config.attackRate and backMoveRate by realValue while the
 * skill runs, and divides them back out on stop. resetElapsed divides out the old factors before
 * it applies the new ones.
 */
using DG.Tweening;
using EducationUI;
using FairyGUI;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class HeroBookSkill1006 : HeroBookSkill
{
    private float _atkRate;

    private float _moveRate;

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        addRate();
    }

    public override void stop()
    {
        removeRate();
        base.stop();
    }

    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
        removeRate();
        addRate();
    }

    private void addRate()
    {
        // The factors are cached so removeRate divides by exactly what was applied, e.g. 1.2 times
        // 1.5 gives 1.8, and 1.8 / 1.5 returns 1.2.
        _atkRate = bookData.config.attackRate;

        _moveRate = (float)bookData.realValue;

        heroData.backAtkRate *= _atkRate;

        heroData.backMoveRate *= _moveRate;

    }

    private void removeRate()
    {
        heroData.backAtkRate /= _atkRate;

        heroData.backMoveRate /= _moveRate;
    }
}
