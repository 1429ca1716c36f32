/*
 * Places a pooled health bar above an enemy and keeps it in step with the enemy's health, position
 * and hide-UI flag. Start takes a node from the pool and subscribes to node, parent and enemy
 * events. Stop unsubscribes all of them and returns the node to the pool.
 */
using System.Collections.Generic;
using EducationUI;
using UnityEngine;

public class EnemyHealthSkill : EnemyBaseSkill
{
    public EnemyHealthNode healthNode { get; private set; }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        healthNode = mainNode.popEnemyHealthNode();
        mainNode.battleNode.enemyUINode.AddChild(healthNode);
        healthNode.SetPivot(0.5f, 1, true);
        this.onPositionChanged();
        this.unit.node.onPositionChanged.Add(onPositionChanged);
        // Moving the parent also changes where the enemy appears in the UI layer, so both are
        // watched.
        this.unit.node.parent.onPositionChanged.Add(onPositionChanged);
        enemy.hideUIChangedEvent += this.onHideUIChanged;
        enemy.enemyData.changeHealthEvent += onChangeHealth;
        onChangeHealth(enemy.enemyData.health);
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void stop()
    {
        enemy.hideUIChangedEvent -= this.onHideUIChanged;
        enemy.enemyData.changeHealthEvent -= onChangeHealth;
        unit.node.onPositionChanged.Remove(onPositionChanged);
        unit.node.parent.onPositionChanged.Remove(onPositionChanged);
        mainNode.pushEnemyHealthNode(healthNode);
        healthNode = null;
        base.stop();
    }


    private void onChangeHealth(double health)
    {
        // Health is rounded up for the label and shown as a percentage. For example, 45.2 of 100
        // builds the label from 46 and sets a bar value of 45.2.
        healthNode.healthLabel.text = ObjectConvert.toMPLString(Mathd.Ceil(health));
        healthNode.value = (health / enemyData.maxHealth) * 100;
        healthNode.visible = (!enemy.hideUI && !enemyData.dead);
    }

    private void onPositionChanged()
    {
        if (healthNode == null) return;
        // Converts a point height plus 30 units above the node's origin into the UI layer's
        // coordinates.
        Vector2 vec = unit.node.TransformPoint(new Vector2(0f, -unit.node.height - 30f), mainNode.battleNode.enemyUINode);
        healthNode.xy = vec;
    }

    private void onHideUIChanged(bool hide)
    {
        // A dead enemy's bar stays hidden even when the UI is shown again.
        if (enemyData.dead) return;
        healthNode.visible = !hide;
    }
}
