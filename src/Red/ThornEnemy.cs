/// <summary>
/// Enemy with its own thorn attack state and a single attack animation.
/// </summary>
public class ThornEnemy : Enemy
{
   
    public override string attackStateType
    {
        get { return "ThornEnemyAttack"; }
    }

    public override void popPrepare() {
        base.popPrepare();

        atkMax = 1;
    }
}
