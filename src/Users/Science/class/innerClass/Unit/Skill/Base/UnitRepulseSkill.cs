/*
 * Pushes its unit along x by a set distance over 0.2 seconds of updates, then reports itself
 * finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitRepulseSkill : UnitBaseSkill
{
    public float distance { get; private set; }
    private float _currentDelay;
    private float _delay;

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        distance = DictionaryConvert.floatValue(parameters, "distance", 0f);
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        _delay = 0.2f;
    }

    protected override void updateByNormalOver(float dt)
    {
        base.updateByNormalOver(dt);
        // Clamping the step to the time left keeps the total shift at exactly distance: with dt
        // 0.15, one frame moves 0.75 of it and the next 0.25.
        float d = Mathf.Min(dt, _delay - _currentDelay);
        _currentDelay += dt;
        unit.node.x += d / _delay * distance;
        if (_currentDelay >= _delay)
        {
            _normalOver = true;
        }
    }

    public override void stop()
    {
        base.stop();
    }
}
