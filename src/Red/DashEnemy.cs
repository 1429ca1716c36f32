/// <summary>
/// Enemy with a single attack animation index that attacks through the DashEnemyAttack state.
/// </summary>
public class DashEnemy : Enemy
{
   
     
    public override string attackStateType
    {
        get { return "DashEnemyAttack"; }
    }

    public override void popPrepare() {
        base.popPrepare();

        atkMax = 1;
    }
}
