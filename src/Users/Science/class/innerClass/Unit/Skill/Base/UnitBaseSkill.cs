/*
 * Base skill that runs a per-frame step until it marks itself finished, and that can hold its unit
 * invincible while it runs; the unit is read as a HealthUnit when the skill starts.
 */
using UnityEngine;

public class UnitBaseSkill : SkillInterval
{
    protected HealthUnit healthUnit { get; private set; }

    bool _invincible = false;
    public bool invincible
    {
        get
        {
            return _invincible;
        }
        set
        {
            // Only a real change touches invincibleCount, so setting the same value twice never
            // counts twice.
            if (_invincible == value)
            {
                return;
            }
            _invincible = value;
            if (_invincible)
            {
                healthUnit.invincibleCount ++;
            }
            else
            {
                healthUnit.invincibleCount --;
            }
        }
    }

    protected bool _normalOver = false;

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        // This is null for a unit that isn't a HealthUnit, and changing invincible then throws a
        // NullReferenceException.
        healthUnit = this.unit as HealthUnit;
        _normalOver = false;
    }

    public override void update(float dt)
    {
        base.update(dt);
        if (_normalOver)
        {
            return;
        }
        updateByNormalOver(dt);
    }

    public override void stop()
    {
        // Drops this skill's share of invincibleCount before stopping, keeping the unit's count
        // balanced.
        invincible = false;
        base.stop();
    }

    protected virtual void updateByNormalOver(float dt)
    {
        
    }

    public override bool isDone()
    {
        return _normalOver;
    }
}
