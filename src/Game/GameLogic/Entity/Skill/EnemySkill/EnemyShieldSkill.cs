/*
 * Shows a shield counter on an enemy while the skill runs. Starting takes a counter node from the
 * main node's pool, places it under the unit and registers it as a head node. It also subscribes
 * to position changes on the unit node and its parent, and to the enemy's shield and shield-type
 * events. Stopping undoes all of this and returns the node to the pool.
 */
using System.Collections.Generic;
using EducationUI;
using UnityEngine;

public class EnemyShieldSkill : EnemyBaseSkill
{
    public ShieldCountNode shieldNode { get; private set; }
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        this.unit.node.onPositionChanged.Add(this.onPositionChanged);
        this.unit.node.parent.onPositionChanged.Add(this.onPositionChanged);
        enemy.enemyData.changeShieldEvent += this.onChangeShield;
        enemy.enemyData.changeShieldTypeEvent += this.onChangeShieldTypeEvent;
        // The node must exist before the first refresh, because the handlers use shieldNode
        // without a null check.
        createShieldNode();
        this.onChangeShieldTypeEvent();
    }
    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void stop()
    {
        enemy.enemyData.changeShieldTypeEvent -= this.onChangeShieldTypeEvent;
        enemy.enemyData.changeShieldEvent -= this.onChangeShield;
        unit.node.onPositionChanged.Remove(onPositionChanged);
        unit.node.parent.onPositionChanged.Remove(onPositionChanged);
        deleteShieldNode();
        base.stop();
    }

    private void createShieldNode()
    {
        if (shieldNode != null) return;
        shieldNode = mainNode.popShieldCountNode();
        shieldNode.status.selectedIndex = 0;
        mainNode.battleNode.enemyUINode.AddChild(shieldNode);
        shieldNode.SetPivot(0.5f, 1, true);
        Vector2 vec = unit.node.TransformPoint(new Vector2(0f, -unit.node.height - 90f), mainNode.battleNode.enemyUINode);
        // X adds the parent's x, so the counter follows both the unit and its container.
        shieldNode.xy = new Vector2(unit.node.x + unit.node.parent.x, vec.y);
        enemy.addHeadNode(shieldNode, EnemyHeadNodeLayer.SpecNode1);

    }

    private void deleteShieldNode()
    {
        if (shieldNode == null) return;
        mainNode.pushShieldCountNode(shieldNode);
        enemy.removeHeadNode(shieldNode, EnemyHeadNodeLayer.SpecNode1);
        shieldNode = null;
    }

    private void onChangeShieldTypeEvent()
    {
        // A shield type of None hides the counter through alpha but keeps it in place.
        shieldNode.alpha = enemy.enemyData.shieldType == FoeShieldType.None ? 0 : 1;
        if (enemy.enemyData.shieldType != FoeShieldType.None)
        {
            onChangeShield(enemy.enemyData.shield);
        }
    }

    private void onChangeShield(double shield)
    {
        // Rounds up, so a shield of 12.3 shows as 13.
        shieldNode.healthLabel.text = ObjectConvert.toMPLString(Mathd.Ceil(shield));
        // Fill is a percentage of the maximum: a shield of 30 with a maximum of 120 gives 25.
        shieldNode.value = (shield / enemyData.maxShield) * 100;
    }

    private void onPositionChanged()
    {
        if (shieldNode == null) return;
        // Only x is tracked; y keeps the value set at creation.
        shieldNode.x = unit.node.x + unit.node.parent.x;
    }
}
