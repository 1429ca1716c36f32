/// <summary>
/// Makes the auto-attack node visible once the skill starts; update and stop only call the base
/// class.
/// </summary>
public class HeroBookSkill15 : HeroBookSkill
{
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        mainNode.autoAttackNode.visible = true;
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
