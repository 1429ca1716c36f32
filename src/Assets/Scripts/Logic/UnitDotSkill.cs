/*
 * A damage-over-time effect driven by a DotConfig. Each config interval it damages the unit and
 * takes the elapsed time off the remaining effectTime, ending when nothing is left. resetElapsed
 * takes a new config and restarts the remaining time.
 */
using System.Collections.Generic;

public class UnitDotSkill : UnitEffectSkill
{
	private DotConfig _dotConfig;
	public HealthUnit _sourceUnit;

	public override FairyGUI.GComponent parentNode
	{
		get { return unit.node.parent; }
	}

	public override string effectKey
	{
		get { return "eft_book_5"; }
	}

	public override string effectAni
	{
		get { return "book1"; }
	}


	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);
		_dotConfig = parameters["config"] as DotConfig;
		_sourceUnit = parameters["sourceUnit"] as HealthUnit;
	}

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		// Overrides the animation-based _delay set by the base start.
		_delay = _dotConfig.effectTime;
	}

	protected override void updateByNormalOver(float dt)
	{
		base.updateByNormalOver(dt);
		_currentDelay += dt;
		if (_currentDelay >= _dotConfig.interval)
		{
			triggerDamage();
			_delay -= _currentDelay;
			_currentDelay = 0;
			if (_delay <= 0)
			{
				_normalOver = true;
			}
		}
	}

	public override void stop()
	{
		base.stop();
	}

	private void triggerDamage()
	{
		HealthUnit healthUnit = unit as HealthUnit;
		// Values below 10 scale the source's baseAttack and larger values are flat. Example: 0.5
		// with baseAttack 200 deals 100, while 50 deals 50.
		if (_dotConfig.damage < 10f)
		{
			healthUnit.changeHealth(null, -_dotConfig.damage * _sourceUnit.unitData.baseAttack, 0, 0, true, false);
		}
		else
		{
			healthUnit.changeHealth(null, -_dotConfig.damage, 0, 0, true, false);
		}
	}

	public override void resetElapsed(Dictionary<string, object> parameters)
	{
		base.resetElapsed(parameters);
		_dotConfig = parameters["config"] as DotConfig;
		_delay = _dotConfig.effectTime;
	}
}
