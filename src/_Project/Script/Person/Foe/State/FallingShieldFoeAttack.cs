/// <summary>
/// Attack variant that clears the enemy's shield once the attack clip starts by setting its shield
/// type to None. When the attack ends, it restores the type from the current stage's shield config,
/// but only if the shield value is above zero and that config exists.
/// </summary>
public class FallingShieldFoeAttack : FoeAttack
{
    public override string stateType
    {
        get
        {
            return State.FallingShieldFoeAttack;
        }
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);
    }

    protected override void runAtkAction()
    {
        base.runAtkAction();

        if (enemy.enemyData.shieldType != FoeShieldType.None)
        {
            enemy.enemyData.changeShieldType(FoeShieldType.None);
        }
    }

    protected override void runOverAction()
    {
        base.runOverAction();

        if (enemy.enemyData.shield > 0)
        {
            var shieldConfig = enemyData.config.getShieldConfig(enemyData.stage);
            if (shieldConfig != null)
            {
                enemy.enemyData.changeShieldType(shieldConfig.type);
            }
        }
    }
}
