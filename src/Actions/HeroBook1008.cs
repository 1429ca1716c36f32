/*
 * Book skill with no behavior of its own; each override only forwards to HeroBookSkill.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;

public class HeroBookSkill1008 : HeroBookSkill
{
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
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
