/*
 * Shooting attack that returns to EnemyHidden when done, and can only finish once the enemy has
 * been shown long enough.
 */
using UnityEngine;

public class HiddenEnemyAttack : ShootEnemyAttack
{
    public override string stateType { get { return State.HiddenEnemyAttack; } }

    protected override void runOverAction()
    {
        this.machine.TryEnter(State.EnemyHidden);
    }

    protected override void checkOverAction()
    {
        // Until showTime exceeds the hidden config's showTime, a finished volley does not end the
        // attack.
        if(this.enemy.showTime <= this.enemy.enemyData.config.hiddenConfig.showTime) { return; }
        base.checkOverAction();
    }
}
