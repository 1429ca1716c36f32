/*
 * Freezes a Foe for the effectTime in its parameters, which defaults to 0 when absent. It pauses
 * the Foe's state machine and sets its animation time scale to 0, and stop undoes both.
 * resetElapsed takes the new duration and restarts the timer.
 */
using System.Collections.Generic;

public class UnitFreezeSkill : UnitBaseSkill
{
	private float _currentDelay;
	private float _delay;

	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);
		_delay = DictionaryConvert.floatValue(parameters, "effectTime", 0);
	}

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		this.unit.stateMachine.paused = true;
		(this.unit as Foe).enemyNode.sa.timeScale = 0;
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
		unit.stateMachine.paused = false;
		(unit as Foe).enemyNode.sa.timeScale = 1;
		base.stop();
	}

	public override void resetElapsed(System.Collections.Generic.Dictionary<string, object> parameters)
	{
		base.resetElapsed(parameters);
		_delay = DictionaryConvert.floatValue(parameters, "effectTime", 0);
		_currentDelay = 0;
	}
}
