/*
 * Keeps a looping ground effect around the hero that damages touching foes at a fixed interval.
 * Two Spine graphs of one asset are used, one on mainNode.downLayer and one beside the hero node;
 * both start at one shared random time so they stay in step, and both move to the hero on every
 * position change. While in Anime, update calls triggerDamage every config.interval seconds, and
 * the checkContact and beginContact overrides decide which units are hit and for how much. A
 * HeShiTuSkill combo multiplies size and damage, and stopping it divides them back.
 */
using FairyGUI;
using Spine.Unity;
using UnityEngine;

public enum HeroBookSkill31Status
{
    None,
    Prepare,
    Anime,
    Over
}

/* 
 * 转轮土@主动技能
 * 常态
 */
public class HeroBookSkill31 : HeroBookSkill
{
    private float _currentDelay;
    private float _delay;
    private HeroBookSkill31Status _status;
    /// <summary>
    /// _scaleRate multiplies both the contact size and the graph scale, and _attackRate multiplies
    /// the damage; both start at 1.
    /// </summary>
    private float _scaleRate;
    private float _attackRate;

    public SkeletonAnimation upSa { get; private set; }

    public SkeletonAnimation downSa { get; private set; }

    public HeroBookSkill31Status status
    {
        get => this._status;
        set
        {
            // Assigning the current value does nothing, so the timer and the running animations
            // are not restarted.
            if (this._status == value)
            {
                return;
            }

            this._currentDelay = 0;
            this._status = value;
            if (this._status == HeroBookSkill31Status.Prepare)
            {
                // Prepare passes straight on to Anime within the same assignment.
                this.status = HeroBookSkill31Status.Anime;
            }
            else if (this._status == HeroBookSkill31Status.Anime)
            {
                // One random start time for both halves keeps them aligned.
                var randomElapsed = FloatConvert.toCCRandom01();
                this.downSa.setAnimation("book1down", true, 0, randomElapsed);
                this.upSa.setAnimation("book1up", true, 0, randomElapsed);

                // Seconds between damage ticks.
                this._delay = this.bookData.config.interval;
            }
            else if (this._status == HeroBookSkill31Status.Over)
            {
                this.downSa.graph.visible = false;
                this.upSa.graph.visible = false;
            }
        }
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        this._scaleRate = 1f;
        this._attackRate = 1f;

        this.downSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_13");
        this.mainNode.downLayer.AddChild(this.downSa.graph);
        this.downSa.graph.xy = this.hero.heroNode.xy;
        this.downSa.graph.scale = this._scaleRate * Vector2.one;

        this.upSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_13");
        this.hero.heroNode.parent.AddChild(this.upSa.graph);
        this.upSa.graph.xy = this.hero.heroNode.xy;
        this.upSa.graph.scale = this._scaleRate * Vector2.one;

        this.hero.heroNode.onPositionChanged.Add(this.onPositionChanged);
        // Comes after both graphs exist, because entering Anime calls setAnimation on them.
        this.status = HeroBookSkill31Status.Prepare;
        // Runs last, after both graphs and the rates are set, since startComboSkill scales and
        // re-animates those graphs.
        this.checkComboSkill((int) ComboSkillIds.HeShiTuSkill);
    }

    public override void update(float dt)
    {
        base.update(dt);
        if (this._status == HeroBookSkill31Status.Prepare)
        {
            this._currentDelay += dt;
            if (this._currentDelay >= this._delay)
            {
                this.status = HeroBookSkill31Status.Anime;
            }
        }
        else if (this._status == HeroBookSkill31Status.Anime)
        {
            this._currentDelay += dt;
            if (this._currentDelay >= this._delay)
            {
                this.triggerDamage();
                // Resetting to 0 instead of subtracting drops any overshoot, so ticks are at least
                // interval apart.
                this._currentDelay = 0;
            }
        }
    }

    public override void stop()
    {
        this.hero.heroNode.onPositionChanged.Remove(this.onPositionChanged);

        // Over hides both graphs before they are removed.
        this.status = HeroBookSkill31Status.Over;
        this.downSa.graph.removeFromParent(true);
        this.upSa.graph.removeFromParent(true);
        base.stop();
    }

    public override bool isDone()
    {
        return this._normalOver;
    }

    private void onPositionChanged()
    {
        this.downSa.graph.xy = this.hero.heroNode.xy;
        this.upSa.graph.xy = this.hero.heroNode.xy;
    }

    /* 因子触发 */
    protected override bool checkContact(Unit unit)
    {
        // Example: size 100 with _scaleRate 1.5 tests an area built from 150.
        var heroArea = this.hero.heroNode.getContactArea(this.bookData.config.size * this._scaleRate);
        var unitArea = unit.node.getArea();
        return heroArea.Overlaps(unitArea);
    }

    /* 因子触发 */
    protected override void beginContact(Unit unit)
    {
        var foe = unit as Foe;
        // The health change is negative: baseAttack 100, realValue 0.5, accRate 1 and _attackRate
        // 1.5 give -75.
        foe.changeHealth(null, -this.heroData.baseAttack * this.bookData.realValue *
                               this.bookData.accRate * this._attackRate, 1, this.bookData.config.id,
            true);
        this.heroData.triggerAttackTryToUseCount();
    }


    public override void startComboSkill(BookData bookData, int bookId)
    {
        if (bookId == (int) ComboSkillIds.HeShiTuSkill)
        {
            // Example: realValueByFloat 1.5 and config.attackRate 0.5 raise both rates from 1 to
            // 1.5.
            this._scaleRate *= bookData.realValueByFloat;
            this._attackRate *= bookData.config.attackRate + 1;
            this.upSa.graph.TweenScale(this._scaleRate * Vector2.one, 0.5f);
            this.downSa.graph.TweenScale(this._scaleRate * Vector2.one, 0.5f);

            var randomElapsed = FloatConvert.toCCRandom01();
            this.downSa.setAnimation("book3down", true, 0, randomElapsed);
            this.upSa.setAnimation("book3up", true, 0, randomElapsed);
        }
    }

    public override void stopComboSkill(BookData bookData, int bookId)
    {
        if (bookId == (int) ComboSkillIds.HeShiTuSkill)
        {
            // The exact inverse of startComboSkill, so both rates return to their earlier values
            // when the same book data is passed.
            this._scaleRate /= bookData.realValueByFloat;
            this._attackRate /= bookData.config.attackRate + 1;
            this.upSa.graph.TweenScale(this._scaleRate * Vector2.one, 0.5f);
            this.downSa.graph.TweenScale(this._scaleRate * Vector2.one, 0.5f);

            var randomElapsed = FloatConvert.toCCRandom01();
            this.downSa.setAnimation("book1down", true, 0, randomElapsed);
            this.upSa.setAnimation("book1up", true, 0, randomElapsed);
        }
    }
}
