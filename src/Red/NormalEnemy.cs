/// <summary>
/// Base enemy whose attack animation cycle holds only the first index.
/// </summary>
public class NormalEnemy : Enemy
{
  
    public override void popPrepare() {
        base.popPrepare();

        atkMax = 1;
    }
}
