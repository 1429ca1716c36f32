/*
 * Shooting attack that plays atk1 instead of atk3 and fires from the bullet layer's height.
 */
using UnityEngine;

public class ThornEnemyAttack : ShootEnemyAttack
{
    public override string stateType { get { return State.ThornEnemyAttack; } }
    public override float bulletStartY { get { return this.mainNode.bulletLayer.height; } }

    protected override void runAtkAction()
    {
        this._delay = this.enemy.enemyNode.sa.setAnimation("atk1", false);
    }
}
