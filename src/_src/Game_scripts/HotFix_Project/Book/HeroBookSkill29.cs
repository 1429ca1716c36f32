/*
 * Plays a wave-slash animation that fires bullets, in a cycle started by the hero's own attacks.
 * Prepare has no timer: onHeroAttackEvent moves it to PrepareOver, which places and shows the
 * effect graph on the upper edge of its parent, on the side the hero faces, and then enters Stay.
 * Each entry into Stay restarts "book1" and waits for the time setAnimation returns. Bullets come
 * only from the Spine event "event.atk.trigger" received while in Stay. After count plays,
 * Cooldown hides the graph, and config.cooldown seconds later the skill returns to Prepare.
 */
using System.Collections.Generic;
using FairyGUI;
using Spine;
using Spine.Unity;
using UnityEngine;

public enum HeroBookSkill29Status
{
    Prepare,
    PrepareOver,
    Stay,
    Cooldown
}

/*
 * 伏魔@主动技能
 * 警告：请勿使用ToArray()，因为它会导致GC。
 */
public class HeroBookSkill29 : HeroBookSkill
{
    private HeroBookSkill29Status _status;
    private float _currentDelay;
    private float _delay;
    private int _currentCount;
    private int _count;

    public HeroBookSkill29Status status
    {
        get => this._status;
        set
        {
            this._status = value;
            this._currentDelay = 0;
            if (this._status == HeroBookSkill29Status.Prepare)
            {
                // update has no branch for Prepare, so only a hero attack leaves this state.
                this._currentCount = 0;
            }
            else if (this._status == HeroBookSkill29Status.PrepareOver)
            {
                if (this.hero.isFaceRight)
                {
                    // Facing right anchors the effect at the left edge with normal scale; facing
                    // left anchors it at the right edge mirrored by scaleX -1, which
                    // AnimationStateEvent reads for bullet direction.
                    this.sa.graph.xy = new Vector2(0, this.sa.graph.parent.height);
                    this.sa.graph.scaleX = 1;
                }
                else
                {
                    this.sa.graph.xy = new Vector2(this.sa.graph.parent.width, this.sa.graph.parent.height);
                    this.sa.graph.scaleX = -1;
                }

                this.sa.graph.visible = true;
                this.textObject.addText("bookSkill29", Common.LocalizedStringForKey("巨浪刀法", true), 0, 0);
                this.status = HeroBookSkill29Status.Stay;
            }
            else if (this._status == HeroBookSkill29Status.Stay) // Anime
            {
                // Restarting on every entry makes each Stay one play of the animation.
                this._delay = this.sa.setAnimation("book1", false, 0);
                this._currentCount++;

                // Uses > rather than >=. With count 2, entries one and two play fully; the third
                // starts the animation and goes at once to Cooldown, which hides the graph and
                // ends bullet firing.
                if (this._currentCount > this._count)
                {
                    this.status = HeroBookSkill29Status.Cooldown;
                }
            }
            else if (this._status == HeroBookSkill29Status.Cooldown)
            {
                this.textObject.removeText("bookSkill29");
                this.sa.graph.visible = false;
                this._delay = this.bookData.config.cooldown;
            }
        }
    }

    public SkeletonAnimation sa { get; private set; }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        this._count = this.bookData.config.count;
        this.hero.heroAttackEvent += this.onHeroAttackEvent;

        this.sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_12");
        this.sa.graph.visible = false;
        this.mainNode.battleNode.stageNode.effectUINode.AddChild(this.sa.graph);
        // Animation events drive the bullets; stop unsubscribes before the graph is removed.
        this.sa.AnimationState.Event += this.AnimationStateEvent;

        if (this.bookData.loadSaveData)
        {
            this.status = HeroBookSkill29Status.Cooldown;
        }
        else
        {
            this.status = HeroBookSkill29Status.Prepare;
        }
    }

    public override void update(float dt)
    {
        base.update(dt);
        if (this._status == HeroBookSkill29Status.Stay)
        {
            this._currentDelay += dt;

            if (this._currentDelay >= this._delay)
            {
                this.status = HeroBookSkill29Status.Stay;
            }
        }
        else if (this._status == HeroBookSkill29Status.Cooldown)
        {
            this._currentDelay += dt;

            if (this._currentDelay >= this._delay)
            {
                this.status = HeroBookSkill29Status.Prepare;
            }
        }
    }

    public override void stop()
    {
        // Both handlers are detached before the graph is removed.
        this.hero.heroAttackEvent -= this.onHeroAttackEvent;
        this.sa.AnimationState.Event -= this.AnimationStateEvent;
        this.sa.graph.removeFromParent(true);
        base.stop();
    }

    // 连击时刷新效果
    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
        this._count = this.bookData.config.count;
    }

    private void onHeroAttackEvent(Unit target, float attackRate)
    {
        if (this._status == HeroBookSkill29Status.Prepare)
        {
            this.status = HeroBookSkill29Status.PrepareOver;
        }
    }

    private void AnimationStateEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "event.atk.trigger" && this.status == HeroBookSkill29Status.Stay)
        {
            // The scaleX sign set in PrepareOver gives 0 degrees when facing right and 180 when
            // facing left.
            var direction = this.sa.graph.scaleX > 0 ? 0 : 180;
            // Converts the graph position from its parent into effectLayer coordinates, then
            // shifts it 100 units down on y.
            var pos = this.sa.graph.parent
                .TransformPoint(this.sa.graph.xy, this.mainNode.effectLayer) + new Vector2(0, -100);
            var data = new HeroBulletData(
                this.bookData.config.shoot, this.hero, pos, direction, false,
                this.bookData.realValue * this.bookData.accRate);
            data.updateSource((int) BulletSource.Book, this.bookData.config.id);
            this.unitMgr.createHeroBullet(data);
            GameSoundManager.playSFX(CommonDefine.JulangdaofaSFX, 1);
        }
    }
}
