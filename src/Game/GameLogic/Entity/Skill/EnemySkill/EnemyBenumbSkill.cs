/*
 * Shows a looping effect on an enemy that follows its node, and marks the normal phase over once
 * the book's effectTime has elapsed. initialize must supply "bookData" before startWithUnit reads
 * its duration. resetElapsed swaps in new book data and restarts the timer.
 */
using System.Collections.Generic;
using FairyGUI;
using Spine.Unity;

public class EnemyBenumbSkill : EnemyBaseSkill
{
    public SkeletonAnimation sa { get; private set; }

    private float _currentDelay = 0f;
    private float _delay = 0f;

    private BookData _bookData;

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        _bookData = parameters["bookData"] as BookData;
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        _delay = this._bookData.config.effectTime;
        sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_6", 2, null, false);
        // The effect sits in the shared enemy layer rather than under the enemy node, so
        // onPositionChanged moves it by hand.
        mainNode.enemyLayer.AddChild(sa.graph);
        sa.setAnimation("book1", true, 0, 0);
        sa.graph.xy = this.enemyNode.xy;
        sa.graph.scaleX = enemy.node.scaleX;
        this.unit.node.onPositionChanged.Add(onPositionChanged);
    }

    protected override void updateByNormalOver(float dt)
    {
        base.updateByNormalOver(dt);
        _currentDelay += dt;
        // With effectTime 3 and frames of 0.5 seconds, the sixth update sets _normalOver.
        if (_currentDelay >= _delay)
        {
            _normalOver = true;
        }
    }


    public override void stop()
    {
        // Unsubscribed before the graph is released, since the handler writes to sa.graph.
        this.unit.node.onPositionChanged.Remove(onPositionChanged);
        if (sa != null)
        {
            FairyGUIChild.removeFromParent(sa.graph, true);
            sa = null;
        }
        base.stop();
    }

    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
        _bookData = parameters["bookData"] as BookData;
        _delay = this._bookData.config.effectTime;
        _currentDelay = 0f;
    }

    private void onPositionChanged()
    {
        sa.graph.xy = this.unit.node.xy;
    }
}
