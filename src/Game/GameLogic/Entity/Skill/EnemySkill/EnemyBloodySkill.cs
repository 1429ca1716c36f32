/*
 * Raises an enemy's attack rate while the skill runs and shows a looping effect that tracks the
 * enemy. The multiplier is registered under the "bloody" key on start and set back to 1 on stop.
 * The status setter drives the animation, starting it on Prepare and hiding it on Over.
 */
using FairyGUI;
using Spine.Unity;
using System.Collections.Generic;
public enum EnemyBloodySkillStatus
{
    None,
    Prepare,
    Anime,
    Over
}
public class EnemyBloodySkill : EnemyBaseSkill
{
    public SkeletonAnimation sa { get; private set; }
    public float attackRate { get; private set; }
    private EnemyBloodySkillStatus _status;
    public EnemyBloodySkillStatus status
    {
        get
        {
            return this._status;
        }
        set
        {
            // Assigning the same status again is ignored, so the animation is not restarted.
            if (this._status == value)
            {
                return;
            }
            this._status = value;
            if (this._status == EnemyBloodySkillStatus.Prepare)
            {
                sa.setAnimation("book1", true, 0, 0);
            }
            else if (this._status == EnemyBloodySkillStatus.Over)
            {
                sa.graph.visible = false;
            }
        }
    }
    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        attackRate = DictionaryConvert.floatValue(parameters, "attackRate");
    }
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        // sa must exist before status is set below, because the setter uses it.
        sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_4", 1);
        enemyNode.parent.AddChild(sa.graph);
        sa.graph.xy = enemyNode.xy;
        enemyNode.onPositionChanged.Add(this.onPositionChanged);
        status = EnemyBloodySkillStatus.Prepare;
        enemyData.changeAttackRate("bloody", attackRate);
    }

    public override void stop()
    {
        // Runs before base.stop, which clears enemyData.
        enemyData.changeAttackRate("bloody", 1);
        enemyNode.onPositionChanged.Remove(this.onPositionChanged);
        status = EnemyBloodySkillStatus.Over;
        FairyGUIChild.removeFromParent(sa.graph, true);
        base.stop();
    }

    private void onPositionChanged()
    {
        sa.graph.xy = enemyNode.xy;
    }
}
