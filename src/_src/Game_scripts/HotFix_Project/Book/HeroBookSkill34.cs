/*
 * When started it makes mainNode.autoSelectNode visible; its other overrides only call the base
 * class.
 */
using UnityEngine;

/* 
 * 不朽战心@被动
 */
public class HeroBookSkill34 : HeroBookSkill
{
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        this.mainNode.autoSelectNode.visible = true;
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void stop()
    {
        base.stop();
    }
}
