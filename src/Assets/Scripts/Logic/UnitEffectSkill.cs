/*
 * Attaches a pooled Spine effect node to a unit while the skill runs, with subclasses picking the
 * animation, scale, looping and tracking through the virtual properties. startWithUnit takes a
 * node from mainNode's pool, starts the animation and subscribes to the unit's position and hidden
 * events. stop unsubscribes and returns the node to the pool, so containEffect and follow must
 * answer the same at both times.
 */
using Spine.Unity;

public class UnitEffectSkill : UnitBaseSkill
{
    public EducationUI.EffectNode effectNode { get; protected set; }
    public SkeletonAnimation sa { get; protected set; }

    protected float _currentDelay;
    protected float _delay;

    public virtual FairyGUI.GComponent parentNode
    {
        get
        {
            return mainNode.effectLayer;
        }
    }

    public virtual string effectKey
    {
        get
        {
            return string.Empty;
        }
    }

    public virtual string effectAni
    {
        get
        {
            return string.Empty;
        }
    }

    public virtual float effectScale
    {
        get { return 2f; } 
    }

    public virtual bool loop
    {
        get { return true; }
    }

    public virtual bool follow
    {
        get { return true; }
    }

    public virtual bool containEffect
    {
        get { return true; }
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        if (containEffect)
        {
            effectNode = mainNode.popEffectNode();
            parentNode.AddChild(effectNode);
            sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(effectKey, effectScale, effectNode.graph);
            _delay = sa.setAnimation(effectAni, loop, 0);
            // Copies the unit node's horizontal scale so the effect gets the same flip or stretch.
            effectNode.scaleX = this.unit.node.scaleX;

            // Places the node once even when follow is false, so it does not keep the position it
            // had before.
            onPositionChanged();
            if (follow) this.unit.node.onPositionChanged.Add(onPositionChanged);

            healthUnit.hiddenChangedEvent += onChangedHiddenEvent;
            onChangedHiddenEvent(healthUnit.isHidden);
            effectNode.visible &= !TestUI.TestNode.HideEffectInBattle;
        }
    }

    public override void stop()
    {
        if (containEffect)
        {
            if (follow) unit.node.onPositionChanged.Remove(onPositionChanged);
            healthUnit.hiddenChangedEvent -= onChangedHiddenEvent;
            mainNode.pushEffectNode(effectNode);
            // Cleared so this skill no longer references the node after it goes back to the pool.
            effectNode = null;
        }
        base.stop();
    }

    public virtual void onPositionChanged()
    {
        effectNode.xy = unit.node.xy;
    }

    public virtual void onChangedHiddenEvent(bool hidden)
    {
        effectNode.visible = !hidden && !TestUI.TestNode.HideEffectInBattle;
    }
}
