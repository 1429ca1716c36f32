/// <summary>
/// Warning-capable enemy that attacks through FallingEnemyAttack. On each move-delay update it
/// tries to enter the hidden state once canHide reports enough show time.
/// </summary>
public class FallingEnemy : WarningEnemy
{
   
    public override string[] stateTypes
    {
        get { return new string[] { attackStateType, deathStateType, "EnemyDodge", "EnemyHidden", "EnemyHold", "EnemyHurt", "EnemyMove", "EnemyPrepare" }; }
    }


    public override string attackStateType
    {
        get { return "FallingEnemyAttack"; }
    }


    public override void updateMoveDelay(float dt)
    {
        base.updateMoveDelay(dt);
        if (canHide)
            stateMachine.TryEnter("EnemyHidden");
    }
}
