/*
 * Deals one delayed hit to the unit it is started on. Each update adds frame time until the book
 * config's interval passes, then one damage call ends the skill. Parameters must hold sourceUnit
 * and bookData before startWithUnit reads the interval.
 */
using System.Collections.Generic;

public class BookSecondarySkill : UnitBaseSkill
{
	private BookData _bookData;
	private HealthUnit _sourceUnit;

	private float _currentDelay;
	private float _delay;

	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);
		_sourceUnit = parameters["sourceUnit"] as HealthUnit;
		_bookData = parameters["bookData"] as BookData;
	}

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		_delay = _bookData.config.interval;
	}

	protected override void updateByNormalOver(float dt)
	{
		base.updateByNormalOver(dt);
		_currentDelay += dt;
		// Example: an interval of 2 with 0.5-second frames fires on the fourth update.
		if (_currentDelay >= _delay)
		{
			_normalOver = true;
			triggerDamage();
		}
	}

	public override void stop()
	{
		base.stop();
	}

	private void triggerDamage()
	{
		(unit as HealthUnit).changeHealth(null, -_bookData.realValue * _bookData.accRate * _sourceUnit.unitData.baseAttack, 1, _bookData.config.id, true, true);
	}
}
