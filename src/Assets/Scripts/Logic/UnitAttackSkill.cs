/*
 * Plays a one-shot impact animation at the hero's shoot position, and ends once elapsed time
 * reaches the _delay that UnitEffectSkill took from sa.setAnimation. The effect does not follow
 * movement.
 */
using Spine.Unity;

public class UnitAttackSkill : UnitEffectSkill
{
	public override string effectKey
	{
		get { return "eft_impact_301"; }
	}

	public override string effectAni
	{
		get { return "impact1"; }
	}

	public override bool loop
	{
		get { return false; }
	}

	public override bool follow
	{
		get { return false; }
	}

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
	}

	protected override void updateByNormalOver(float dt)
	{
		base.updateByNormalOver(dt);
		_currentDelay += dt;
		if (_currentDelay >= _delay)
		{
			_normalOver = true;
		}
	}

	public override void stop()
	{
		base.stop();
	}

	public override void onPositionChanged()
	{
		Hero hero = unit as Hero;
		effectNode.xy = hero.heroNode.GetShootPos(parentNode);
	}
}
