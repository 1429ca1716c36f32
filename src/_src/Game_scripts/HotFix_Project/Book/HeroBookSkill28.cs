/*
 * Runs a timed volley skill as a loop of four states driven from update: Prepare, PrepareOver,
 * Stay, Cooldown, then back to Prepare. Entering PrepareOver records the positions of live enemies
 * at that moment. If there are any, each entry into Stay fires one bullet at a recorded position,
 * and Stay re-enters every config.interval seconds until config.count bullets are out. Cooldown
 * clears the recorded positions and waits config.cooldown seconds. The status setter does each
 * state's entry work, so assigning status changes state and acts at once, while update only
 * advances _currentDelay against _delay and re-assigns a status.
 */
using System.Collections.Generic;
using FairyGUI;
using Spine;
using Spine.Unity;
using UnityEngine;

public enum HeroBookSkill28Status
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
public class HeroBookSkill28 : HeroBookSkill
{
    /// <summary>
    /// Current state; assign it through the status property so that the entry action runs and the
    /// timer restarts.
    /// </summary>
    private HeroBookSkill28Status _status;
    private float _currentDelay;
    private float _delay;
    private int _currentCount;
    private int _count;
    /// <summary>
    /// Positions still to be drawn in this volley; they are refilled from _orignVectors, which
    /// holds the enemy positions recorded in PrepareOver.
    /// </summary>
    private List<Vector2> _vectors;
    private List<Vector2> _orignVectors;

    public HeroBookSkill28Status status
    {
        get => _status;
        set
        {
            this._status = value;
            // Every assignment restarts the timer, including re-entering the same state from
            // update.
            this._currentDelay = 0;
            if (this._status == HeroBookSkill28Status.Prepare)
            {
                this._currentCount = 0;
                // With a zero delay the next update moves straight on to PrepareOver.
                this._delay = 0;
            }
            else if (this._status == HeroBookSkill28Status.PrepareOver)
            {
                // If no live enemy is found the state stays PrepareOver with this one-second
                // delay, and update re-enters it each second to search again.
                this._delay = 1;

                // A copy, so RemoveAll leaves unitMgr.enemies untouched.
                var enemies = new List<Unit>(this.unitMgr.enemies);
                enemies.RemoveAll(x => x.deleteLater || !x.active || !x.enable);
                if (enemies.Count > 0)
                {
                    foreach (var enemy in enemies)
                    {
                        this._orignVectors.Add(enemy.node.xy);
                    }

                    this.textObject.addText("bookSkill28", Common.LocalizedStringForKey("东风剑法", true), 0, 0);
                    // With at least one target the first bullet fires at once, within this same
                    // assignment.
                    this.status = HeroBookSkill28Status.Stay;
                }
            }
            else if (this._status == HeroBookSkill28Status.Stay)
            {
                var interval = this.bookData.config.interval;
                this._delay = interval;
                this._currentCount++;

                if (this._vectors.Count == 0)
                {
                    // Refilled only when empty, so with getRandomOneByRemove taking entries out,
                    // each recorded position is drawn once before any repeats.
                    this._vectors.AddRange(this._orignVectors);
                }

                var vector = this._vectors.getRandomOneByRemove();
                // Bullet strength is realValue scaled by accRate.
                var data = new HeroBulletData(
                    this.bookData.config.shoot, this.hero, vector, 0, false,
                    this.bookData.realValue * this.bookData.accRate);
                data.updateSource((int) BulletSource.Book, this.bookData.config.id);
                this.unitMgr.createHeroBullet(data);

                // Example: count 3, interval 0.5 gives shots at 0, 0.5 and 1.0 seconds after
                // targets are found, and the third shot moves straight to Cooldown.
                if (this._currentCount >= this._count)
                {
                    this.status = HeroBookSkill28Status.Cooldown;
                }
            }
            else if (this._status == HeroBookSkill28Status.Cooldown)
            {
                this.textObject.removeText("bookSkill28");
                // Clearing both lists makes the next PrepareOver record a fresh set instead of
                // adding to the old one.
                this._orignVectors.Clear();
                this._vectors.Clear();

                this._delay = this.bookData.config.cooldown;
            }
        }
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        this._vectors = new List<Vector2>();
        this._orignVectors = new List<Vector2>();
        this._count = this.bookData.config.count;

        // Restoring from saved data starts in Cooldown, so no volley fires right away.
        if (this.bookData.loadSaveData)
        {
            this.status = HeroBookSkill28Status.Cooldown;
        }
        else
        {
            this.status = HeroBookSkill28Status.Prepare;
        }
    }

    public override void update(float dt)
    {
        base.update(dt);

        if (this._status == HeroBookSkill28Status.Prepare)
        {
            this._currentDelay += dt;

            if (this._currentDelay >= this._delay)
            {
                this.status = HeroBookSkill28Status.PrepareOver;
            }
        }
        else if (this._status == HeroBookSkill28Status.PrepareOver)
        {
            this._currentDelay += dt;

            // Re-entering PrepareOver is the once-a-second retry while no live enemy exists.
            if (this._currentDelay >= this._delay)
            {
                this.status = HeroBookSkill28Status.PrepareOver;
            }
        }
        else if (_status == HeroBookSkill28Status.Stay)
        {
            this._currentDelay += dt;

            if (this._currentDelay >= this._delay)
            {
                this.status = HeroBookSkill28Status.Stay;
            }
        }
        else if (this._status == HeroBookSkill28Status.Cooldown)
        {
            this._currentDelay += dt;

            if (this._currentDelay >= this._delay)
            {
                this.status = HeroBookSkill28Status.Prepare;
            }
        }
    }

    public override void stop()
    {
        base.stop();
    }

    // 连击时刷新效果
    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
        // Re-reads count from config; Stay compares against _count on every shot, so a volley
        // already running uses the new value.
        this._count = this.bookData.config.count;
    }
}
