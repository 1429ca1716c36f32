/// <summary>
/// Warning-capable enemy whose attack runs through the ComboEnemyAttack state; it registers no stun
/// or hit-fly states.
/// </summary>
public class ComboEnemy : WarningEnemy
{
    public override string[] stateTypes
    {
        get { return new string[] { attackStateType, deathStateType, "EnemyDodge", "EnemyHidden", "EnemyHold", "EnemyHurt", "EnemyMove", "EnemyPrepare" }; }
    }
    public override string attackStateType
    {
        get { return "ComboEnemyAttack"; }
    }
}
