/*
 * Plays a transformation: the hero's girlshow animation runs alongside a separate book effect
 * skeleton, and the hero is invincible until that animation ends and HeroHold is requested. The
 * effect skeleton is created once in Init on the main node's effect layer and stays hidden outside
 * this state. It follows the hero through the node's position-changed callback until Dispose
 * removes both.
 */
using System.Collections.Generic;
using FairyGUI;
using Spine.Unity;
using UnityEngine;

public enum HeroChangeStatus
{
    None,
    Anime,
    Over
}

// 安定
public class HeroChange : HeroState
{
    public float _currentDelay;
    public float _delay;
    private HeroChangeStatus _status;

    public override string stateType { get { return State.HeroChange; } }
    public SkeletonAnimation effectSa { get; private set; }
    public HeroChangeStatus status
    {
        get
        {
            return _status;
        }
        set
        {
            if (_status == value)
            {
                return;
            }

            _currentDelay = 0;
            _status = value;
            if (_status == HeroChangeStatus.Anime)
            {
                effectSa.graph.visible = true;
                // The state lasts as long as the hero's animation; the effect animation's own
                // length is not used.
                _delay = hero.heroNode.sa.setAnimation("girlshow", false);
                effectSa.setAnimation("book1", false);
            }
            else if (_status == HeroChangeStatus.Over)
            {
                machine.TryEnter(State.HeroHold);
            }
        }
    }

    public override void Init(StateMachine machine)
    {
        base.Init(machine);
        reloadEffectSa();
        unit.node.onPositionChanged.Add(onPositionChanged);
    }

    public override void Dispose()
    {
        unit.node.onPositionChanged.Remove(onPositionChanged);
        removeEffectSa();
        base.Dispose();
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        GameSoundManager.playSFX(CommonDefine.KuihuabaodianSFX);
        // A counter, not a flag: incremented here and decremented in WillExit, so the two always
        // pair.
        hero.invincibleCount++;

        status = HeroChangeStatus.Anime;
    }

    public override bool IsValidNextState(State nextState)
    {
        // Only HeroHold or HeroDeath may follow, and null is refused, so other states cannot cut
        // the animation short.
        return nextState != null && (nextState.stateType == State.HeroHold || nextState.stateType == State.HeroDeath);
    }

    public override void Update(float dt)
    {
        if (status == HeroChangeStatus.Anime)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroChangeStatus.Over;
            }
        }
    }

    public override void WillExit(State nextState, bool disposed)
    {
        hero.invincibleCount--;
        effectSa.graph.visible = false;
        status = HeroChangeStatus.None;
        base.WillExit(nextState, disposed);
    }

    void reloadEffectSa()
    {
        // Any previous effect is removed first, so the state holds one effect graph at a time.
        removeEffectSa();
        effectSa = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_16", 1);
        mainNode.effectLayer.AddChild(effectSa.graph);
        effectSa.graph.visible = false;
        // Places the hidden effect at the hero's position before any move fires the callback.
        onPositionChanged();
    }

    void removeEffectSa()
    {
        if (effectSa != null)
        {
            FairyGUIChild.removeFromParent(effectSa.graph);
            effectSa = null;
        }
    }

    void onPositionChanged()
    {
        // Copies the hero node's xy onto the effect graph; Init sets effectSa before registering
        // this callback.
        effectSa.graph.xy = hero.heroNode.xy;
    }
}
