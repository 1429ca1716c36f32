/// <summary>
/// Enemy with a single attack index whose attack runs through EscapeEnemyAttack; its state list
/// adds EnemyHidden and leaves out the stun and hit-fly states.
/// </summary>
public class EscapeEnemy : Enemy
{
    public override string[] stateTypes
    {
        get { return new string[] { attackStateType, deathStateType, "EnemyDodge", "EnemyHidden", "EnemyHold", "EnemyHurt", "EnemyMove", "EnemyPrepare" }; }
    }
    public override string attackStateType
    {
        get { return "EscapeEnemyAttack"; }
    }

    public override void popPrepare() {
        base.popPrepare();

        atkMax = 1;
    }
}
