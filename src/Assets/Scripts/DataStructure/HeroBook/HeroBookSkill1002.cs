/*
 * While the skill runs, the book's realValue is set as an additional attack rate on the hero under
 * the "bookskill1002" key. resetElapsed sets it again after the base reset, and stop writes 0
 * under that key first.
 */
using DG.Tweening;
using EducationUI;
using FairyGUI;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class HeroBookSkill1002 : HeroBookSkill
{
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        hero.heroData.changeAdditionalAttackRate(bookData.realValue, false, false, "bookskill1002");
    }

    public override void stop()
    {
        hero.heroData.changeAdditionalAttackRate(0, false, false, "bookskill1002");
        base.stop();
    }

    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
        hero.heroData.changeAdditionalAttackRate(bookData.realValue, false, false, "bookskill1002");
    }
}
