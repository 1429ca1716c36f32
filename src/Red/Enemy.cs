/*
 * Base behaviour for enemy units. It reads its EnemyData from the creation config and loads its
 * state machine with the names from stateTypes, starting in EnemyPrepare. It places a pooled node
 * on the enemy layer and turns incoming damage into hurt effects, hit sounds and state changes.
 * Subclasses change behaviour mainly by overriding the state names and the animation name
 * properties. Pool reuse runs popPrepare to reset attack counters, popExtraParts to start the
 * state machine, and pushExtraParts to stop it. It also offers helpers that find the nearest
 * target ahead and test attack reach.
 */
using System.Collections.Generic;
using FairyGUI;
using Spine.Unity;
using UnityEngine;
using EducationUI;

public class Enemy : HealthUnit
{
    public const int EnemyStartPointX = -100;
    public int enemyHiddenIndex = 0;
    /// <summary>
    /// Move speed at or above which walkAnime switches to the run animation.
    /// </summary>
    public const float runSpeed = 700;
    /// <summary>
    /// Exposes the enemy data as the health data the base unit works with, so both names refer to
    /// the same object.
    /// </summary>
    public override HealthData unitData { get { return enemyData; } }
    public EnemyNode enemyNode { get; private set; }
    public EnemyData enemyData { get; private set; }



    public override string weaponClass { get { return null; } }
    /// <summary>
    /// Highest attack animation index; reloadAtkAniName wraps back to 1 after passing it.
    /// Subclasses set it in popPrepare.
    /// </summary>
    public int atkMax { get; protected set; }

    public string atkAniName { get; set; }
    public int currentAtkIndex { get; set; }
    public float currentAttackDelay { get; private set; }
    public int currentEnemyIndex { get; private set; }
    public WeaponSkillConfig negativeConfig { get; private set; }
    /// <summary>
    /// True once showTime reaches the hidden show time in the config.
    /// </summary>
    public bool canHide { get { return showTime >= enemyData.config.hiddenConfig.showTime; } }

    public virtual string attackStateType
    {
        get { return "EnemyAttack"; }
    }

    public virtual string deathStateType
    {
        get { return "EnemyDeath"; }
    }
    /// <summary>
    /// These are the states loaded into the state machine in prepareCreate; subclasses override the
    /// list to add or drop states.
    /// </summary>
    public virtual string[] stateTypes
    {
        get { return new string[] { attackStateType, deathStateType, "EnemyDodge", "EnemyHold", "EnemyHurt", "EnemyMove", "EnemyStun", "EnemyHitFly", "EnemyHitFlyOver", "EnemyHitBack", "EnemyPrepare" }; }
    }

    public override bool supportStack
    {
        get { return true; }
    }
    public override UnitStackObject stackObject
    {
        // The pool stack is chosen first by enemy class and then by character string.
        get { return unitMgr.enemyStacks[enemyData.config.enemyClass][enemyData.config.characterString]; }
    }

    /// <summary>
    /// canAttack returns the negation of this, so a shielded enemy does not attack unless a
    /// subclass overrides canAttack.
    /// </summary>
    public virtual bool hasShield
    {
        get { return enemyData.shieldType != Config.ShieldType.none && enemyData.shield > 0; }
    }

    public virtual bool canAttack { get { return !hasShield; } }
    protected override void prepareCreate()
    {
        base.prepareCreate();
        // The as cast gives null if the "data" entry holds another type.
        enemyData = _config["data"] as EnemyData;
        // Reloads the machine with this class's state list and sets EnemyPrepare as the starting
        // state.
        stateMachine.Reload(stateTypes, "EnemyPrepare");
    }

    protected override void createNode()
    {
        base.createNode();
        // The node comes from the main node's pool for this data and is also stored as the base
        // node, so base and enemy code work on the same node.
        this.enemyNode = mainNode.popEnemyNode(this.enemyData);
        this.node = enemyNode;

        // The pivot is set at bottom centre, so setting y to the layer height stands the enemy on
        // the bottom edge of the enemy layer.
        this.enemyNode.SetPivot(0.5f, 1f, true);
        mainNode.enemyLayer.AddChild(this.enemyNode);
        this.enemyNode.y = mainNode.enemyLayer.height;
    }

    protected override void createExtraParts()
    {
        base.createExtraParts();
    }


    protected override void deleteExtraParts()
    {
        base.deleteExtraParts();
    }

    public override void popPrepare()
    {
        base.popPrepare();
        // Read again on every pop, so a reused unit picks up the current config entry.
        enemyData = _config["data"] as EnemyData;
        // The attack index starts at 1, the first atk animation; reloadAtkAniName advances it.
        this.currentAtkIndex = 1;
        this.currentEnemyIndex = 0;
        this.enemyHiddenIndex = this.currentEnemyIndex;
    }

    public override void popExtraParts()
    {
        base.popExtraParts();

        // The state machine starts only after the base pop has finished.
        stateMachine.Begin();
    }

    public override void pushExtraParts()
    {
        base.pushExtraParts();
        stateMachine.push();
    }

    public override void pause()
    {
        base.pause();
        // A time scale of 0 freezes the Spine animation; resume sets it back to 1.
        this.enemyNode.sa.timeScale = 0;
    }

    public override void resume()
    {
        base.resume();
        this.enemyNode.sa.timeScale = 1;
    }

    protected override void deleteNode()
    {
        // The node goes back to the pool before the base deletion runs.
        mainNode.pushEnemyNode(this.node);
        base.deleteNode();
    }

    /// <summary>
    /// Subclasses override this to arm timers or to pick another state in place of the attack
    /// state.
    /// </summary>
    public virtual void enterAttackState()
    {
        stateMachine.TryEnter(attackStateType);
    }

    // 负责怪物的攻击 模式相关
    public void updateAttackDelay(float dt)
    {
        // The delay only grows for attack modes 1, 2 and 4. In other modes it keeps its last value
        // until resetAttackDelay sets it to 0.
        if (enemyData.attackMode == 1 || enemyData.attackMode == 2 || enemyData.attackMode == 4)
        {
            currentAttackDelay += dt;
        }
    }

    public void resetAttackDelay()
    {
        currentAttackDelay = 0;
    }

    /// <summary>
    /// Empty by default; FallingEnemy overrides it to enter the hidden state.
    /// </summary>
    public virtual void updateMoveDelay(float dt)
    {


    }
    /// <summary>
    /// The base applies the change first. Anything that is not a heal then plays the hurt effect, a
    /// hit sound and the hurt reaction. A zero change takes this path too, because isHeal needs a
    /// positive real change.
    /// </summary>
    public override HealthObject changeHealth(HealthUnit sourceUnit, double change, int source = 0, int sourceParam = 0, bool triggerAnime = true, bool triggerSound = true)
    {
        HealthObject healthObject = base.changeHealth(sourceUnit, change, source, sourceParam, triggerAnime, triggerSound);
        if (!healthObject.isHeal)
        {
            triggerHurtEffect(healthObject);

            // A sound needs both the flag and a source unit. Weapon classes hero3, hero4, hero8
            // and hero9 play the sword hit sound; any other source plays the overlay and plain hit
            // sounds together.
            if (triggerSound && sourceUnit != null)
            {
                // 播放剑打击怪物的声音
                if (sourceUnit.weaponClass == "hero3" ||
                    sourceUnit.weaponClass == "hero4" ||
                    sourceUnit.weaponClass == "hero8" ||
                    sourceUnit.weaponClass == "hero9")
                {
                    GameSoundManager.playSFX(CommonDefine.HitBySwordAndKnifeSFX, 1);
                }
                else
                {
                    GameSoundManager.playSFX(CommonDefine.HeroAttackOverlaySFX, 1);
                    GameSoundManager.playSFX(CommonDefine.HitSFX, 1f);
                }
            }

            triggerHurt(healthObject);
        }

        return healthObject;
    }

    /// <summary>
    /// An inactive unit goes to its death state. An active unit that is benumbed enters hurt, and
    /// when a hero struck it, the book from getBookData(12) drives the benumb effect. Otherwise, a
    /// real hurt (negative real change) enters dodge when the data allows it, or enters hurt only
    /// when the anime flag is set.
    /// </summary>
    public virtual void triggerHurt(HealthObject healthObj)
    {
        if (active)
        {
            Hero hero = healthObj.sourceUnit as Hero;
            if (healthObj.benumb)
            {
                stateMachine.TryEnter("EnemyHurt");

                if (hero != null)
                {
                    BookData bookData = hero.heroData.heroBookData.getBookData(12);
                    if (bookData != null)
                    {
                        triggerBenumbEffect(bookData);
                    }
                }
            }
            else if (healthObj.isHurt)
            {
                if (enemyData.checkCanDodge())
                {
                    stateMachine.TryEnter("EnemyDodge");
                }
                else if (healthObj.triggerAnime)
                {
                    stateMachine.TryEnter("EnemyHurt");
                }
            }
        }
        else
        {
            stateMachine.TryEnter(deathStateType);
        }
    }

    public void triggerHealthSkill()
    {
        triggerSkillInterval("EnemyHealthSkill", "Display", true, null, false);
    }

    /// <summary>
    /// Each trigger helper hands its values to the skill in a parameter dictionary with string
    /// keys.
    /// </summary>
    public void triggerHurtEffect(HealthObject healthObject)
    {
        triggerSkillInterval("UnitHurtSkill", "Display", false, new Dictionary<string, object>() { { "healthObject", healthObject } }, false);
    }

    public void triggerBenumbEffect(BookData bookData)
    {
        triggerSkillInterval("EnemyBenumbSkill", "Display", false, new Dictionary<string, object>() { { "bookData", bookData } }, false);
    }

    public void triggerBookDotEffect(HealthUnit sourceUnit, BookData bookData)
    {
        triggerSkillInterval("BookDotSkill", "BookDot", true, new Dictionary<string, object>() { { "sourceUnit", sourceUnit }, { "bookData", bookData } }, false);
    }

    public void triggerBookSecondaryEffect(HealthUnit unit, BookData bookData)
    {
        triggerSkillInterval("BookSecondarySkill", "BookSecondary", false, new Dictionary<string, object>() { { "bookData", bookData }, { "sourceUnit", unit } }, false);
    }

    public void triggerFreezeEffect(float effectTime)
    {
        triggerSkillInterval("UnitFreezeSkill", "Freeze", true, new Dictionary<string, object>() { { "effectTime", effectTime } }, false);
    }

    public void triggerRepulseSkill(float distance)
    {
        triggerSkillInterval("UnitRepulseSkill", "Display", false, new Dictionary<string, object>() { { "distance", distance } }, false);
    }

    public void triggerBloodySkill(float attackRate)
    {
        triggerSkillInterval("EnemyBloodySkill", "Display", false, new Dictionary<string, object>() { { "attackRate", attackRate } }, false);
    }
    
    /// <summary>
    /// Scans active enemies for the nearest assailable one that faces the same way and stands ahead
    /// of this unit, skipping those with ingoreFrontFoe set. If none qualifies, the hero is
    /// returned. Example: facing right at x 100 with same-facing foes at 150 and 300, the foe at
    /// 150 is returned.
    /// </summary>
    public HealthUnit getFrontTarget()
    {
        // Returns null when there is no main node, before unitMgr is used.
        if (mainNode == null)
            return null;

        HealthUnit result = null;
        float minDis = float.MaxValue;
        foreach (Unit item in unitMgr.activeEnemies())
        {
            if (item != this && item.assailable)
            {
                Foe enemy = item as Foe;
                if (enemy.enemyData.ingoreFrontFoe)
                    continue;

                // A negative product means opposite facing; a zero direction on either side passes
                // this check.
                if (enemy.direction * direction < 0)
                    continue;

                if (direction > 0 && enemy.node.x <= node.x)
                    continue;
                if (direction < 0 && enemy.node.x >= node.x)
                    continue;

                float absDis = Mathf.Abs(enemy.node.x - node.x);
                if (absDis < minDis)
                {
                    result = enemy;
                    minDis = absDis;
                }
            }
        }

        if (result == null)
            return unitMgr.hero;

        return result;
    }

    /// <summary>
    /// The target must be strictly on the facing side and within half of both widths plus the data
    /// range. Example: widths 100 and 60 with a range of 50 allow up to 130 between centres. A
    /// target at the same x is never in range.
    /// </summary>
    public bool inAttackRange(HealthUnit target)
    {
        float range = enemyData.range;
        if (isFaceRight)
        {
            return target.node.x - node.x > 0 && target.node.x - node.x <= node.width / 2 + target.node.width / 2 + range;
        }
        else
        {
            return node.x - target.node.x > 0 && node.x - target.node.x <= node.width / 2 + target.node.width / 2 + range;
        }
    }

    #region anime

    /// <summary>
    /// Cycles the attack index through 1 to atkMax. It builds type_atkN when a weapon type is
    /// configured and atkN otherwise, then advances the index for the next call. Example: with
    /// atkMax 2, three calls give atk1, atk2, atk1.
    /// </summary>
    public void reloadAtkAniName()
    {
        if (this.currentAtkIndex > this.atkMax)
        {
            this.currentAtkIndex = 1;
        }
        if (this.enemyData.config.weaponConfig != null && this.enemyData.config.weaponConfig.type != null)
        {
            this.atkAniName = string.Format("{0}_atk{1}", this.enemyData.config.weaponConfig.type, currentAtkIndex);
        }
        else
        {
            this.atkAniName = string.Format("atk{0}", currentAtkIndex);
        }

        this.currentAtkIndex += 1;
    }

    public virtual string holdAnime
    {
        get
        {
            return "hold";
        }
    }
    public virtual string walkAnime
    {
        get
        {
            string ani = "walk";
            // Uses run only when the move speed is at least runSpeed and the skeleton has a run
            // animation; otherwise it uses walk.
            bool hasRunAni = enemyNode.sa.Skeleton.Data.FindAnimation("run") != null;
            if (enemyData.config.moveSpeed >= runSpeed && hasRunAni)
            {
                ani = "run";
            }

            return ani;
        }
    }

    public virtual string hurtAnime
    {
        get
        {
            return "hurt";
        }
    }

    public virtual string attackAnime
    {
        get
        {
            // Mode 1 uses the melee config's attack name when one is set, and mode 2 uses atk2
            // except for character 9. Every other case, including mode 1 without a name, falls
            // back to the name last built by reloadAtkAniName.
            if (enemyData.attackMode == 1 && enemyData.config.meleeConfig.atkName != null)
            {
                return enemyData.config.meleeConfig.atkName;
            }
            else if (enemyData.attackMode == 2 && enemyData.config.character != 9)
            {
                return "atk2";
            }
            else
            {
                return atkAniName;
            }
        }
    }

    public virtual string stunAnime
    {
        get
        {
            return "stun";
        }
    }

    public virtual string hitbackAnime
    {
        get
        {
            return "hitback";
        }
    }

    public virtual string hitflyAnime
    {
        get
        {
            return "hitfly1";
        }
    }

    public virtual string hitflyOverAnime
    {
        get
        {
            return "hitfly2";
        }
    }

    public virtual string deadAnime
    {
        get
        {
            // Characters 3, 12, 16 and 17 always play dead. Others alternate between dead1 and
            // dead2 by the parity of the hero's attack animation index; for example, index 3 gives
            // dead2.
            int character = enemyData.config.character;
            if (character == 3
                 || character == 12
                 || character == 16
                 || character == 17)
            {
                return "dead";
            }
            return string.Format("dead{0}", unitMgr.hero.atkAniIndex % 2  + 1);
        }
    }
    #endregion 

    #region play anime

    public float playHoldAnime()
    {
        // Loops the hold animation on track 0 and returns the value that setAnimation gives back.
        return enemyNode.sa.setAnimation(holdAnime, true, 0);
    }

    #endregion
}
