/// <summary>
/// Enemy with its own shoot attack state and a single attack animation.
/// </summary>
public class ShootEnemy : Enemy
{
   
    public override string attackStateType
    {
        get { return "ShootEnemyAttack"; }
    }

    public override void popPrepare() {
        base.popPrepare();

        atkMax = 1;
    }
}
