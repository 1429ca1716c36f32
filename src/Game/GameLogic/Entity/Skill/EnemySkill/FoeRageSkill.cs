/*
 * Runs an enemy's rage cycle. Hero hits on this enemy fill an energy bar, and a full bar asks the
 * enemy to enter its rage-prepare state. Once the enemy data reports rage, the skill counts down
 * the configured duration and then asks the enemy to leave rage. The status setter does the
 * one-time work of each transition, and update polls the enemy data or the timer to advance. When
 * the enemy is attacking or in a negative state, the requested state is stored in nextStateType
 * instead of being entered at once.
 */
using FairyGUI;
using System.Collections.Generic;
using Spine.Unity;
using EducationUI;
using UnityEngine;

public enum FoeRageSkillStatus
{
    None,
    Prepare,
    PrepareOver,
    Stay,
    StayOver,
}

public class FoeRageSkill : EnemyBaseSkill
{
    public SkeletonAnimation sa { get; private set; }
    private FoeRageConfig _rageConfig;
    private float _currentDelay;
    private float _delay;
    private float _energy;
    public FoeRageCountNode rageNode { get; private set; }
    private FoeRageSkillStatus _status;
    private FoeRageSkillStatus status
    {
        get
        {
            return this._status;
        }
        set
        {
            if (this._status == value) return;
            // Every real change restarts _currentDelay, so the Stay countdown always begins at 0.
            this._currentDelay = 0;
            this._status = value;
            if (this._status == FoeRageSkillStatus.Prepare)
            {
                // Prepare resets the bar to empty and hides it, along with the effect, until the
                // first hit lands.
                this._energy = 0;
                rageNode.value = 0;
                rageNode.status.selectedIndex = 0;
                rageNode.alpha = 0;
                sa.graph.visible = false;
            }
            else if (this._status == FoeRageSkillStatus.PrepareOver)
            {
                if (enemy.isAttack || enemy.isNegative)
                {
                    enemyData.nextStateType = enemyData.ragePrepareStateType;
                }
                else
                {
                    enemy.enterRagePrepareState();
                }
            }
            else if (this._status == FoeRageSkillStatus.Stay)
            {
                // With a duration of 4, the bar starts full and reads 75 after 1 second of
                // updates.
                this._delay = _rageConfig.duration;
                rageNode.value = 100;
                rageNode.status.selectedIndex = 1;
                sa.graph.visible = true;
            }
            else if (this._status == FoeRageSkillStatus.StayOver)
            {
                if (enemy.isAttack || enemy.isNegative)
                {
                    enemyData.nextStateType = enemyData.rageOverStateType;
                }
                else
                {
                    enemy.enterRageOverState();
                }
            }
        }
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        _rageConfig = enemyData.config.rage;
        this.unit.node.onPositionChanged.Add(this.onPositionChanged);
        this.unit.node.parent.onPositionChanged.Add(this.onPositionChanged);
        unitMgr.hero.heroAttackEvent += this.Hero_HeroAttackEvent;
        createRageNode();
        // Set after createRageNode because the Prepare branch of the setter uses rageNode and sa.
        // The initial None status means this assignment runs.
        status = FoeRageSkillStatus.Prepare;
    }
    public override void update(float dt)
    {
        base.update(dt);
        if (this._status == FoeRageSkillStatus.Prepare)
        {

        }
        else if (this._status == FoeRageSkillStatus.PrepareOver)
        {
            // Stay waits for the enemy data to report rage rather than starting right after the
            // request.
            if (enemyData.isRage)
            {
                status = FoeRageSkillStatus.Stay;
            }
        }
        else if (this._status == FoeRageSkillStatus.Stay)
        {
            this._currentDelay += dt;
            rageNode.value = (1 - _currentDelay / _delay) * 100;
            if (this._currentDelay >= _delay)
            {
                status = FoeRageSkillStatus.StayOver;
            }
        }
        else if (this._status == FoeRageSkillStatus.StayOver)
        {
            // Prepare resumes only after the enemy data has cleared its rage flag.
            if (!enemyData.isRage)
            {
                status = FoeRageSkillStatus.Prepare;
            }
        }
    }

    public override void stop()
    {
        unitMgr.hero.heroAttackEvent -= this.Hero_HeroAttackEvent;
        unit.node.onPositionChanged.Remove(onPositionChanged);
        unit.node.parent.onPositionChanged.Remove(onPositionChanged);
        deleteRageNode();
        base.stop();
    }

    private void createRageNode()
    {
        if (rageNode != null) return;
        rageNode = mainNode.popFoeRageCountNode();
        rageNode.status.selectedIndex = 0;
        mainNode.battleNode.enemyUINode.AddChild(rageNode);
        rageNode.SetPivot(0.5f, 1, true);
        Vector2 vec = unit.node.TransformPoint(new Vector2(0f, -unit.node.height - 90f), mainNode.battleNode.enemyUINode);
        rageNode.xy = new Vector2(unit.node.x + unit.node.parent.x, vec.y);
        enemy.addHeadNode(rageNode, EnemyHeadNodeLayer.SpecNode5);
        rageNode.alpha = 0;
        sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_4", 1);
        enemyNode.parent.AddChild(sa.graph);
        sa.graph.xy = enemyNode.xy;
        sa.setAnimation("book1", true, 0, 0);
        sa.graph.visible = false;
        // enemyNode is watched here as well as the node and parent above, and deleteRageNode
        // removes this subscription.
        enemyNode.onPositionChanged.Add(this.onPositionChanged);
    }

    private void deleteRageNode()
    {
        if (rageNode == null) return;
        mainNode.pushFoeRageCountNode(rageNode);
        enemy.removeHeadNode(rageNode, EnemyHeadNodeLayer.SpecNode5);
        rageNode = null;
        enemyNode.onPositionChanged.Remove(onPositionChanged);
        sa.graph.parent.RemoveChild(sa.graph, true);
        sa = null;
    }

    private void onPositionChanged()
    {
        if (rageNode == null) return;
        rageNode.x = unit.node.x + unit.node.parent.x;
        // sa is created and released together with rageNode, so the check above also covers it.
        sa.graph.xy = enemyNode.xy;
    }

    private void Hero_HeroAttackEvent(Unit target, float attackRata)
    {
        if (target != this.unit)
        {
            return;
        }
        // Hits count only in Prepare, so energy can't build while rage is requested, running or
        // ending.
        if (this._status != FoeRageSkillStatus.Prepare)
        {
            return;
        }
        this._energy += 1;
        // With an energy setting of 5, two hits put the bar at 40 and make it visible, and the
        // fifth hit moves the skill to PrepareOver.
        rageNode.value = (this._energy / _rageConfig.energy) * 100;
        rageNode.alpha = this._energy > 0 ? 1 : 0;
        if (this._energy >= _rageConfig.energy)
        {
            status = FoeRageSkillStatus.PrepareOver;
        }
    }
}
