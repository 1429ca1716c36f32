/*
 * Base for enemy skills. On start it casts the owning unit to Foe and caches its node and data for
 * subclasses, then clears them before the base stop runs.
 */
using EducationUI;
using UnityEngine;

public class EnemyBaseSkill : UnitBaseSkill
{
    protected Foe enemy { get; private set; }
    public EnemyNode enemyNode { get; private set; }
    public FoeData enemyData { get; private set; }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        enemy = (Foe)this.unit;
        enemyNode = enemy.enemyNode;
        enemyData = enemy.enemyData;
    }
    public override void stop()
    {
        enemy = null;
        enemyNode = null;
        enemyData = null;
        base.stop();
    }
}
