/// <summary>
/// Ends the attack by entering EnemyHidden when the enemy can hide, or EnemyHold otherwise.
/// </summary>
public class FallingEnemyAttack : EnemyAttack
{
    public override string stateType { get { return State.FallingEnemyAttack; } }

    protected override void runOverAction()
    {
        if (this.enemy.canHide)
        {
            this.machine.TryEnter(State.EnemyHidden);
        }
        else
        {
            this.machine.TryEnter(State.EnemyHold);
        }
    }
}
