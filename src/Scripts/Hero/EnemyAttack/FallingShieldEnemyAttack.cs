/// <summary>
/// Drops the shield during the attack and restores it afterwards. The attack action sets the shield
/// type to None if one is set; after the base ending runs, it restores the config's shield type
/// when shield is above 0.
/// </summary>
public class FallingShieldEnemyAttack : EnemyAttack
{
    public override string stateType { get { return State.FallingShieldEnemyAttack; } }

    public ShieldEnemy shieldEnemy { get; private set; }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);
        this.shieldEnemy = this.enemy as ShieldEnemy;
    }

    protected override void runAtkAction()
    {
        base.runAtkAction();
        if (this.enemy.enemyData.shieldType != EnemyShieldType.None)
        {
            this.enemy.enemyData.changeShieldType(EnemyShieldType.None);
        }
    }

    protected override void runOverAction()
    {
        base.runOverAction();
        if (this.enemy.enemyData.shield > 0)
        {
            this.enemy.enemyData.changeShieldType(this.enemy.enemyData.config.shieldConfig.type);
        }
    }
}
