/*
 * While the skill runs, the book's realValue is set as an additional health rate on the hero under
 * the "bookskill1001" key. resetElapsed sets it again after the base reset, and stop writes 0
 * under that key before the base stops.
 */
using DG.Tweening;
using EducationUI;
using FairyGUI;
using Newtonsoft.Json;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class HeroBookSkill1001 : HeroBookSkill
{
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        hero.heroData.changeAdditionalHealthRate(bookData.realValue, false, false, "bookskill1001");
    }

    public override void stop()
    {
        hero.heroData.changeAdditionalHealthRate(0, false, false, "bookskill1001");
        base.stop();
    }

    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
        hero.heroData.changeAdditionalHealthRate(bookData.realValue, false, false, "bookskill1001");
    }
}
