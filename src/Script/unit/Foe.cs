/*
 * Defines the enemy units. Foe takes its FoeData from the pooled config and places a pooled enemy
 * node on the enemy layer. Its behaviour runs through a state machine whose state types come from
 * that data, and it maps each action to a skeleton animation name, adding the prefix "rage_" while
 * the data is in rage. Damage flows from changeHealth to triggerHurt, which picks a
 * counter-attack, death, a hero-applied negative state or the hurt state. ShieldFoe switches to
 * "broken_" animations once its shield is gone, and WarningFoe runs a timed warning-effect node
 * from its per-frame update. UmbrellaFoe extends WarningFoe with stage-based attack names and a
 * start point placed relative to the hero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Phases of the WarningFoe warning. None is the field's default, and createWarning starts Prepare.
/// Prepare waits out the delay, Anime plays the effect for the warning time, and Over stops the
/// timer.
/// </summary>
public enum FoeWarningStatus
{
    None,
    Prepare,
    Anime,
    Over
}

/// <summary>
/// Base enemy. Every transition goes through stateMachine using the state-type names held in
/// enemyData.
/// </summary>
public class Foe : HealthUnit
{
    public EducationUI.EnemyNode enemyNode { get; private set; }//敌人节点
    public FoeData enemyData { get; private set; }//敌人数据
    /// <summary>
    /// Exposes enemyData as the HealthData, so base HealthUnit logic reads the same FoeData
    /// instance.
    /// </summary>
    public override HealthData unitData { get { return enemyData; } }

    /// <summary>
    /// Set to currentEnemyIndex, which is 0, on every pop.
    /// </summary>
    public int enemyHiddenIndex;
    public float currentBombTime;

    //攻击动作上限
    public int atkMax { get; protected set; }

    //攻击动作名
    public string atkAniName { get; set; }

    //攻击动作下标
    public int currentAtkIndex { get; set; }

    /// <summary>
    /// Grows by dt in updateAttackDelay until resetAttackDelay or popPrepare sets it back to 0.
    /// </summary>
    public float currentAttackDelay { get; private set; }//攻击 间隔时间
    public int currentEnemyIndex { get; private set; }
    public WeaponSkillConfig negativeConfig { get; private set; }
    /// <summary>
    /// Speed threshold for walkAnime. At 650 the result is "walk", and at 700 it is "run", but only
    /// if the skeleton has a "run" animation.
    /// </summary>
    public const float runSpeed = 700;

    public override bool supportStack { get { return true; } }
    /// <summary>
    /// Looked up first by the config's category string, then by its character string.
    /// </summary>
    public override UnitStackObject stackObject { get { return unitMgr.enemyStacks[enemyData.config.basic.categoryString][enemyData.config.basic.characterString]; } }//角色堆栈的集合

    public virtual bool hasShield { get { return false; } }//有没有护盾（对于护盾怪）
    /// <summary>
    /// A plain Foe has no shield, so it can always attack. A ShieldFoe can attack only after its
    /// shield is broken.
    /// </summary>
    public virtual bool canAttack { get { return !hasShield; } }//能否攻击？

    /// <summary>
    /// Works like currentAttackDelay: updateMoveDelay adds dt, and resetMoveDelay or popPrepare
    /// clears it.
    /// </summary>
    public float currentMoveDelay;//移动冷却时间

    #region 初始化

    protected override void prepareCreate()
    {
        base.prepareCreate();
        // The `as` cast gives null when the entry is not a FoeData, and the next line would then
        // throw.
        enemyData = _config["data"] as FoeData;
        stateMachine.Reload(enemyData.config.stateTypes, "FoePrepare");
    }

    protected override void createNode()
    {
        base.createNode();
        enemyNode = mainNode.popEnemyNode(enemyData);
        node = enemyNode;
        // Pivot (0.5, 1) is the bottom middle. Setting y to the layer height then puts the enemy's
        // feet on the layer's bottom edge.
        enemyNode.SetPivot(0.5f, 1, true);
        mainNode.enemyLayer.AddChild(enemyNode);
        enemyNode.y = mainNode.enemyLayer.height;
    }
    #endregion

    #region 部件
    protected override void createExtraParts()
    {
        base.createExtraParts();
    }

    protected override void deleteExtraParts()
    {
        base.deleteExtraParts();
    }
    #endregion

    #region 属性行为&方法

    #region 游戏生命周期
    public override void popPrepare()
    {
        base.popPrepare();

        // Read again on every pop, because a pooled Foe can be reused with a different config. The
        // node is reloaded to match.
        enemyData = _config["data"] as FoeData;
        enemyNode.reload(enemyData);

        //攻击动作下标
        currentAtkIndex = 1;

        //角色下标
        currentEnemyIndex = 0;

        // 新对象隐藏属性值
        enemyHiddenIndex = currentEnemyIndex;

        //攻击时间
        currentAttackDelay = 0;

        //移动延时
        currentMoveDelay = 0;

        //定时炸弹
        currentBombTime = 0;
    }

    public override void popExtraParts()
    {
        base.popExtraParts();
        // Clears any negative config left from an earlier use before the state machine begins
        // again.
        removeNegative();
        stateMachine.Begin(null);

        // Fires on every pop, but triggerRageSkill returns at once when the config has no rage
        // section.
        triggerRageSkill();
    }

    public override void pushExtraParts()
    {
        base.pushExtraParts();
        // Hands the state machine back when the unit goes back to the pool, which pairs with Begin
        // in popExtraParts.
        stateMachine.push();
    }

    public override void pause()
    {
        base.pause();
        // Freezes the skeleton. Resume sets the timeScale to 1, not to whatever it was before the
        // pause.
        enemyNode.sa.timeScale = 0;
    }
    public override void resume()
    {
        base.resume();
        enemyNode.sa.timeScale = 1;
    }
    #endregion

    protected override void deleteNode()
    {
        // The node goes back to mainNode's pool before base cleanup runs.
        mainNode.pushEnemyNode(node);
        base.deleteNode();
    }

    public void addNegative(WeaponSkillConfig negativeConfig)
    {
        this.negativeConfig = negativeConfig;
    }

    public void removeNegative()
    {
        this.negativeConfig = null;
    }
    #endregion

    #region 技能触发&遍历

    #region 生命值变化
    public override HealthObject changeHealth(HealthUnit sourceUnit, double change, int source = 0, int sourceParam = 0, bool triggerAnime = true, bool triggerSound = true)
    {
        // Heals return here with no effect, sound or hurt handling. Damage always gets the hurt
        // effect and triggerHurt, even when triggerSound is false.
        HealthObject healthObject = base.changeHealth(sourceUnit, change, source, sourceParam, triggerAnime, triggerSound);
        if (healthObject.isHeal == false)
        {
            triggerHurtEffect(healthObject);
            if (triggerSound == true && sourceUnit!=null)
            {
                //战士（剑、刀）受击音效
                if (sourceUnit.weaponClass == "hero3" || sourceUnit.weaponClass == "hero4" || sourceUnit.weaponClass == "hero8" || sourceUnit.weaponClass == "hero9")
                {
                    GameSoundManager.playSFX(CommonDefine.HitBySwordAndKnifeSFX);
                }
                else
                {
                    GameSoundManager.playSFX(CommonDefine.HeroAttackOverlaySFX);//重复打击音效
                    GameSoundManager.playSFX(CommonDefine.HitSFX);//被打击音效
                }              
            }
            triggerHurt(healthObject);
        }
        return healthObject;
    }
    #endregion

    #region 方向

    public virtual void resetDirection()
    {
        //计算方向: 敌人右边 >0,左边<0
        float direction = enemyNode.x > unitMgr.hero.heroNode.x ? -1 : 1;
        enemyNode.SetDirection(direction);
    }

    public virtual void resetStartPoint()
    {
        int offsetX = -100;//敌人离屏幕外边距
        // The direction is taken from enemyData.scale first, so isFaceRight on the next line
        // reflects that scale.
        enemyNode.SetDirection(enemyData.scale);
        // With offsetX = -100, a right-facing enemy starts at x = -100 minus the layer's x, which
        // is 100 left of the layer. A left-facing one starts at width + 100 minus the layer's x.
        enemyNode.x = (isFaceRight ? offsetX : mainNode.enemyLayer.width - offsetX) - mainNode.enemyLayer.x;
    }

    #endregion

    #region 动作名

    //准备时间内播的动画
    public virtual string prepareAnime { get { return string.Empty; } }

    //保持不动的动画
    protected virtual string holdAnime { get { return "hold"; } }

    //行走
    protected virtual string walkAnime(float speed)
    {
        string result = "walk";
        bool hasRun = enemyNode.sa.Skeleton.Data.FindAnimation("run") != null;
        if (speed >= runSpeed && hasRun) result = "run";
        return result;
    }

    //被打事件
    protected virtual string hurtAnime { get { return "hurt"; } }

    //攻击警报阶段
    public virtual string attackWarnAnime { get { return string.Empty; } }

    //攻击 动画名
    protected virtual string attackAnime(FoeAttackConfig attackConfig)
    {
        // With no name in the attack config, the name from the last reloadAtkAniName call is used.
        if (attackConfig.atkName == null)
            return atkAniName;
        return attackConfig.atkName;
    }

    //攻击预备 动画名
    public virtual string attackPrepareAnime { get { return string.Empty; } }

    //攻击结束 动画名
    public virtual string attackOverAnime { get { return string.Empty; } }

    //眩晕
    protected virtual string stunAnime { get { return "stun"; } }

    //击退
    protected virtual string hitbackAnime { get { return "hitback"; } }

    //飞出
    protected virtual string hitflyAnime { get { return "hitfly1"; } }

    //飞出落地
    protected virtual string hitflyOverAnime { get { return "hitfly2"; } }

    //死亡
    public virtual string deadAnime
    {
        get
        {
            // Characters with more than one death animation alternate by the hero's atkAniIndex:
            // an even index gives "dead1" and an odd one gives "dead2".
            if (!EnemyCharacter.isSingleDeadAnime(enemyData.config.basic.character))
            {
                return $"dead{unitMgr.hero.atkAniIndex % 2 + 1}";
            }
            return "dead";
        }
    }

    //变身
    public virtual string transformAnime { get { return string.Empty; } }

    //回身
    public virtual string retransformAnime { get { return string.Empty; } }

    //后撤
    public virtual string backAnime { get { return string.Empty; } }

    //怪物愤怒
    public virtual string ragePrepareAnime { get { return "rage"; } }
    //怪物愤怒是否恢复
    public virtual string rageOverAnime { get { return null; } }
    #endregion

    #region 获取动作名
    public float playHoldAnime()
    {
        // Loops the hold animation, rage prefix included, and returns whatever setAnimation
        // reports.
        return enemyNode.sa.setAnimation(getHoldAnime, true, 0, 0f);
    }

    /// <summary>
    /// The get* members all route through getAnime, so subclass overrides also pick up the rage
    /// prefix. prepareAnime, deadAnime and the other public names do not.
    /// </summary>
    public string getHoldAnime { get { return getAnime(holdAnime); } }

    public string getWalkAnime(float speed)
    {
        return getAnime(walkAnime(speed));
    }

    public string getHurtAnime { get { return getAnime(hurtAnime); } }

    public string getAttackAnime(FoeAttackConfig attackConfig)
    {
        return getAnime(attackAnime(attackConfig));
    }

    public string getStunAnime { get { return getAnime(stunAnime); } }

    public string getHitbackAnime { get { return getAnime(hitbackAnime); } }

    public string getHitflyAnime { get { return getAnime(hitflyAnime); } }

    public string getHitflyOverAnime { get { return getAnime(hitflyOverAnime); } }

    /// <summary>
    /// For example, "hurt" becomes "rage_hurt" while enemyData.isRage is true. A ShieldFoe's
    /// "broken_hurt" becomes "rage_broken_hurt".
    /// </summary>
    private string getAnime(string anime)
    {
        if (!enemyData.isRage)
            return anime;
        return "rage_" + anime;
    }
    #endregion

    #region 刷新动作名
    /// <summary>
    /// Each call builds one name and moves the index on. With atkMax 3 the names run atk1, atk2,
    /// atk3, and then the index (4 &gt; 3) wraps to atk1. A spine type "x" gives x_atk1. When
    /// atkMax is 0 or 1, the name is always index 1.
    /// </summary>
    public void reloadAtkAniName()
    {

        //重置攻击动画上限
        if (currentAtkIndex > atkMax)
        {
            currentAtkIndex = 1;
        }
        var spineConfig = enemyData.config.spine;
        if (spineConfig != null && spineConfig.type != null)
        {
            atkAniName = String.Format("{0}_atk{1}", spineConfig.type, currentAtkIndex);
        }
        else
        {
            atkAniName = String.Format("atk{0}", currentAtkIndex);
        }

        //进行下一个动画
        currentAtkIndex += 1;
    }
    #endregion

    #region 触发器

    public void triggerHealthSkill()
    {
        // Each trigger below passes a skill name, a second name string and, where given, a flag
        // and a parameter dictionary to triggerSkillInterval.
        triggerSkillInterval("EnemyHealthSkill", "Display");
    }

    public void triggerShieldSkill()
    {
        // Called from ShieldFoe.popExtraParts on each pop.
        triggerSkillInterval("EnemyShieldSkill", "Shield", true);
    }

    public void triggerHurtEffect(HealthObject healthObject)
    {
        // Called for every damaging changeHealth, with the HealthObject passed under
        // "healthObject".
        triggerSkillInterval("UnitHurtSkill", "Display", false, new Dictionary<string, object> {
            { "healthObject", healthObject },
        });
    }

    public void triggerBenumbEffect(BookData bookData)
    {
        // Called by triggerHurt with the hero's book 12 when a hit benumbs this enemy.
        triggerSkillInterval("EnemyBenumbSkill", "Display", false, new Dictionary<string, object> {
            { "bookData", bookData },
        });
    }

    public void triggerBookDotEffect(HealthUnit sourceUnit, BookData bookData, float attackRate = 1)
    {
        triggerSkillInterval("BookDotSkill", "BookDot", true, new Dictionary<string, object> {
            { "sourceUnit", sourceUnit },
            { "bookData", bookData },
            { "attackRate", attackRate },
        });
    }

    public void triggerBookSecondaryEffect(HealthUnit unit, BookData bookData)
    {
        triggerSkillInterval("BookSecondarySkill", "BookSecondary", false, new Dictionary<string, object> {
            { "bookData", bookData },
            { "sourceUnit", unit },
        });
    }

    public void triggerFreezeEffect(float effectTime)
    {
        triggerSkillInterval("UnitFreezeSkill", "Freeze", true, new Dictionary<string, object> {
            { "effectTime", effectTime },
        });
    }

    public void triggerRepulseSkill(float distance)
    {
        triggerSkillInterval("UnitRepulseSkill", "Display", false, new Dictionary<string, object> {
            { "distance", distance }
        });
    }

    public void triggerBloodySkill(float attackRate)
    {
        triggerSkillInterval("EnemyBloodySkill", "Display", false, new Dictionary<string, object> {
            { "attackRate", attackRate }
        });
    }

    public void triggerRageSkill()
    {
        if (enemyData.config.rage == null)
            return;
        triggerSkillInterval("FoeRageSkill", "Rage");
    }




    #endregion

    #region 状态

    /// <summary>
    /// 攻击状态
    /// </summary>
    public bool isAttack { get { return stateMachine.currentState.stateType.Contains("Attack"); } }

    /// <summary>
    /// 是否异常状态（击飞、击退、眩晕）
    /// </summary>
    public bool isNegative
    {
        get
        {
            var stateType = stateMachine.currentState.stateType;
            // An exact match against the three named state types only.
            return stateType == "FoeHitFly" || stateType == "FoeHitBack" || stateType == "FoeStun";
        }
    }


    #endregion

    #region 状态切换
    /// <summary>
    /// Checks run in order. A dead foe first updates its kill tasks. A live foe hit by a Hero while
    /// not attacking may counter-attack and stop there. Next, if the hero's triggerNegative returns
    /// true, nothing more happens, not even entering the death state. Otherwise a dead foe enters
    /// death, and a live one enters hurt on benumb, or on a hurt that has triggerAnime set.
    /// </summary>
    public virtual void triggerHurt(HealthObject healthObj)
    {
        //判定死亡
        if (!active)
        {
            mainData.updateBattleTask("killEnemy", 1, enemyData.config.basic.character);
            mainData.updateBattleTask("killEnemyType", 1, enemyData.config.basic.target);
            // Source 1 marks a kill by a book, and sourceParam is passed on as the book's
            // identifier for the task.
            if (healthObj.source == 1)
            {
                mainData.updateBattleTask("killEnemyByBook", 1, healthObj.sourceParam);
            }
            // Reports the hero's health ratio at the kill. For example, 30 of 100 health gives
            // 0.3.
            mainData.updateBattleTaskByFloat("killEnemyInSick", 1, (float)(mainData.heroData.health/mainData.heroData.maxHealth));
        }
        else if (healthObj.sourceUnit is Hero && !this.isAttack)
        {
            //反击
            enemyData.counter.triggerCounter();
            if (enemyData.counter.needCounter)
            {
                // The attack type is switched to Counter with the counter config's attack before
                // the attack state is entered. The early return skips the negative and hurt
                // handling.
                enemyData.setAttack(FoeAttackType.Counter, enemyData.counter.config.count.attack);
                enterAttackState();
                return;
            }
        }
        var hero = healthObj.sourceUnit as Hero;
        if (hero != null)
        {
            if (hero.triggerNegative(this))
                return;
        }
        if (!active)
        {
            enterDeathState();
        }
        else
        {
            if (healthObj.benumb)
            {
                //敌人变得昏沉
                enterHurtState();
                if (hero != null)
                {
                    // Book 12 is looked up by that number. With no such book, the foe is still put
                    // in the hurt state, but no benumb effect is shown.
                    var bookData = hero.heroData.heroBookData.getBookData(12);
                    if (bookData != null)
                    {
                        triggerBenumbEffect(bookData);
                    }
                }
            }
            else if (healthObj.isHurt && healthObj.triggerAnime)
            {
                //敌人受到伤害
                enterHurtState();
            }
        }
    }

    public void enterAttackState()
    {
        // Every enter* method except enterDeathState does nothing on an inactive unit, and the
        // bool ones then return false. Otherwise they return TryEnter's result.
        if (!active) return;
        stateMachine.TryEnter(enemyData.attackStateType);
    }

    public void enterDeathState()
    {
        // The reverse of the other guards: death can only be entered once the unit is no longer
        // active.
        if (active) return;
        stateMachine.TryEnter(enemyData.deathStateType);
    }

    public bool enterHitBackState()
    {
        if (!active) return false;
        return stateMachine.TryEnter(enemyData.hitBackStateType);
    }

    public bool enterHitFlyState()
    {
        if (!active) return false;
        return stateMachine.TryEnter(enemyData.hitFlyStateType);
    }

    public void enterMoveState()
    {
        if (!active) return;
        stateMachine.TryEnter(enemyData.moveStateType);
    }

    public void enterPrepareState()
    {
        if (!active) return;
        stateMachine.TryEnter(enemyData.prepareStateType);
    }

    public void enterRetransformState()
    {
        if (!active) return;
        stateMachine.TryEnter(enemyData.retransformStateType);
    }

    public bool enterStunState()
    {
        if (!active) return false;
        return stateMachine.TryEnter(enemyData.stunStateType);
    }

    public void enterTransformState()
    {
        if (!active) return;
        stateMachine.TryEnter(enemyData.transformStateType);
    }

    public void enterHurtState()
    {
        if (!active) return;
        stateMachine.TryEnter(enemyData.hurtStateType);
    }

    public void enterRagePrepareState()
    {
        if (!active) return;
        stateMachine.TryEnter(enemyData.ragePrepareStateType);
    }

    public void enterRageOverState()
    {
        if (!active) return;
        stateMachine.TryEnter(enemyData.rageOverStateType);
    }

    #endregion

    #region 战斗目标

    public HealthUnit getMoveTarget()
    {
        // Target 0 means the nearest foe ahead, with the hero as fallback, and 1 means the hero.
        // Any other value gives null.
        if (enemyData.target == 0)
        {
            return getFrontTarget();
        }
        else if (enemyData.target == 1)
        {
            return unitMgr.hero;
        }
        return null;
    }

    /// <summary>
    /// Returns null with no mainNode. Otherwise it picks the nearest other assailable foe that
    /// faces the same way and stands ahead. Facing right at x=100 with foes at 50, 150 and 300, it
    /// picks 150. With none found it returns the hero.
    /// </summary>
    public HealthUnit getFrontTarget()
    {
        if (mainNode == null)
            return null;
        HealthUnit target = null;
        float minDistance = Single.MaxValue;
        foreach (var unit in unitMgr.activeEnemies())
        {
            if (unit != this && unit.assailable)
            {
                var enemy = unit as Foe;
                // Foes whose data sets ingoreFrontFoe never block another foe.
                if (enemy.enemyData.ingoreFrontFoe) continue;
                //同方向
                if (enemy.direction * direction < 0)
                    continue;
                //如果目前坐标都是向右，则筛选x右侧敌人
                if (direction > 0)
                {
                    if (enemy.node.x <= node.x)
                        continue;
                }
                else if (direction < 0)
                {
                    if (enemy.node.x >= node.x)
                        continue;
                }
                //找到最近敌人
                var distance = Math.Abs(enemy.node.x - node.x);
                if (distance < minDistance)
                {
                    target = enemy;
                    minDistance = distance;
                }
            }
        }
        if (target == null)
        {
            return unitMgr.hero;
        }
        return target;
    }

    /// <summary>
    /// The target must be strictly in front, and within half of each width plus the damage range.
    /// Widths 100 and 80 with range 20 give a reach of 110, so a target 110 ahead is in range and
    /// one at the same x is not.
    /// </summary>
    public bool inAttackRange(HealthUnit target)
    {
        var atkRange = enemyData.atkSkillObj.damageRange;
        if (this.isFaceRight)
            return (target.node.x - this.node.x > 0 && target.node.x - this.node.x <= node.width / 2 + target.node.width / 2 + atkRange);
        else
            return (node.x - target.node.x > 0 && node.x - target.node.x <= node.width / 2 + target.node.width / 2 + atkRange);
    }

    #endregion

    #region 攻击间隔
    public void updateAttackDelay(float dt)
    {
        currentAttackDelay += dt;
    }

    public void resetAttackDelay()
    {
        currentAttackDelay = 0;
    }
    #endregion

    #region 移动间隔
    public void updateMoveDelay(float dt)
    {
        currentMoveDelay += dt;
    }

    public void resetMoveDelay()
    {
        currentMoveDelay = 0;
    }
    #endregion

    #endregion
}

/// <summary>
/// 护盾怪
/// </summary>
public class ShieldFoe : Foe
{
    /// <summary>
    /// The shield counts as present only while a shield type is set and the shield value is above
    /// zero.
    /// </summary>
    public override bool hasShield
    {
        get { return this.enemyData.shieldType != FoeShieldType.None && this.enemyData.shield > 0f; }
    }

    /// <summary>
    /// Both counters are reset to 0 on every pop. shieldCount goes up once per shield-change event.
    /// </summary>
    public int shieldCycle;
    public int shieldCount;

    protected override string walkAnime(float speed)
    {
        if (!hasShield)
        {
            return "broken_walk";
        }
        return base.walkAnime(speed);
    }

    protected override string holdAnime
    {
        get {
            if (!hasShield)
                return "broken_hold";
            return base.holdAnime;
        }
    }

    protected override string hurtAnime
    {
        get {
            if (!hasShield)
                return "broken_hurt";
            return base.hurtAnime;
        }
    }

    /// <summary>
    /// Ignores the attack config and atkAniName entirely: it gives "atk" while the shield holds and
    /// "broken_atk" after.
    /// </summary>
    protected override string attackAnime(FoeAttackConfig attackConfig)
    {
        if (!hasShield)
            return "broken_atk";
        return "atk";
    }

    protected override string stunAnime
    {
        get { if (!hasShield) return "broken_stun"; return base.stunAnime; }
    }

    protected override string hitbackAnime
    {
        get { if (!hasShield) return "broken_hitback"; return base.hitbackAnime; }
    }

    protected override string hitflyAnime
    {
        get { if (!hasShield) return "broken_hitfly1"; return base.hitflyAnime; }
    }
    

    protected override string hitflyOverAnime
    {
        get { if (!hasShield) return "broken_hitfly2"; return base.hitflyOverAnime; }
    }

    public override string transformAnime
    {
        get
        {
            // Always "broken", whatever the shield state.
            return "broken";
        }
    }


    #region 属性行为&方法

    #region 游戏生命周期
    public override void popPrepare()
    {
        base.popPrepare();

        //攻击上限
        atkMax = 1;

        shieldCycle = 0;
        shieldCount = 0;
    }

    public override void popExtraParts()
    {
        base.popExtraParts();
        triggerShieldSkill();
        // Subscribed after the shield skill starts. pushExtraParts removes it, so a reused foe
        // never holds two handlers that would count each change twice.
        enemyData.changeShieldEvent += FoeData_ChangeShieldEvent;
    }

    public override void pushExtraParts()
    {
        enemyData.changeShieldEvent -= FoeData_ChangeShieldEvent;
        base.pushExtraParts();
    }

    private void FoeData_ChangeShieldEvent(double health)
    {
        // Changes on a foe with no shield type are not counted.
        if (this.enemyData.shieldType == FoeShieldType.None)
            return;
        shieldCount++;
    }

    #endregion

    #endregion
}

/// <summary>
/// 伞敌人
/// </summary>
public class UmbrellaFoe : WarningFoe
{
    //移动次数
    public int moveCount;

    public bool needAttack;

    public override string prepareAnime
    {
        get
        {
            return "showdown";
        }
    }

    protected override string attackAnime(FoeAttackConfig attackConfig)
    {
        int nextIndex = enemyData.atkSkillObj.nextIndex;
        // In stage 1, next attack 1 uses "atk1" and next attack 2 uses "atk2-3". Every other case
        // falls back to the config name or atkAniName.
        if (enemyData.stage == 1 && nextIndex == 1)
        {
            return "atk1";
        }
        if (enemyData.stage == 1 && nextIndex == 2)
        {
            return "atk2-3";
        }
        return base.attackAnime(attackConfig);
    }

    public override string attackWarnAnime
    {
        get
        {
            // Attack 2 has its own prepare (atk2-1) and warn (atk2-2) names. Other attacks return
            // an empty string for both.
            if (enemyData.atkSkillObj.nextIndex == 2)
                return "atk2-2";
            return string.Empty;
        }
    }

    public override string attackPrepareAnime
    {
        get
        {
            if (enemyData.atkSkillObj.nextIndex == 2)
                return "atk2-1";
            return string.Empty;
        }
    }

    public override string attackOverAnime
    {
        get
        {
            return string.Empty;
        }
    }

    public override string backAnime
    {
        get
        {
            return "back";
        }
    }

    //持续等待的姿势
    protected override string holdAnime { get { return "hold1"; } }

    public override void resetStartPoint()
    {
        enemyNode.SetDirection(enemyData.scale);
        // The cast through object throws InvalidCastException unless moveConfig is an
        // UmbrellaFoeMoveConfig. Only the first distance is used.
        float distance = ((UmbrellaFoeMoveConfig)(object)enemyData.moveConfig).distance[0];
        // Places the foe at the absolute distance behind its facing. With a distance of 300, a
        // right-facing foe starts at the hero's x - 300, and a left-facing one at the hero's x +
        // 300.
        enemyNode.x = unitMgr.hero.node.x - (isFaceRight ? 1 : -1) * Mathf.Abs(distance);
    }

    #region 属性行为&方法

    #region 游戏生命周期
    public override void popPrepare()
    {
        base.popPrepare();
        moveCount = 0;
    }
    #endregion


    #endregion
}

/// <summary>
/// 敌人 预警效果
/// </summary>
public class WarningFoe : Foe
{
    //敌人预警效果显示时间
    private float _warningTime;
    //敌人预警效果延迟时间
    private float _warningDelay;
    //当前预警计时
    private float _currentWarningDelay;
    //状态
    private FoeWarningStatus _warningStatus;
    //预警效果节点
    public EducationUI.WarningEffectNode effectNode { get; private set; }
    //预警状态
    public FoeWarningStatus warningStatus
    {
        get { return _warningStatus; }
        // Setting the same value does nothing. Any change restarts the phase timer, and entering
        // Anime plays the warning at once.
        set
        {
            if (_warningStatus == value) return;
            _currentWarningDelay = 0;
            _warningStatus = value;
            switch (_warningStatus)
            {
                case FoeWarningStatus.Anime:
                    playWarning();
                    break;
                case FoeWarningStatus.Over:
                    break;
            }
        }
    }

    #region 属性行为&方法

    #region 游戏生命周期
    protected override void deleteExtraParts()
    {
        base.deleteExtraParts();
    }

    public override void popPrepare()
    {
        base.popPrepare();

        //攻击上限
        atkMax = 1;

        //预警动画时间
        _warningTime = 0.8f;
    }

    public override void pushExtraParts()
    {
        base.pushExtraParts();
        //状态=结束
        warningStatus = FoeWarningStatus.Over;

        //删除预警
        deleteWarning();
    }

    /// <summary>
    /// Prepare counts up to _warningDelay and then switches to Anime, and Anime counts up to
    /// _warningTime and then switches to Over. The setter clears the timer at each switch. None and
    /// Over do nothing.
    /// </summary>
    public override void enableUpdate(float dt)
    {
        base.enableUpdate(dt);
        if (_warningStatus == FoeWarningStatus.Prepare)
        {
            _currentWarningDelay += dt;
            if (_currentWarningDelay >= _warningDelay)
            {
                warningStatus = FoeWarningStatus.Anime;
            }
        }
        else if (_warningStatus == FoeWarningStatus.Anime)
        {
            _currentWarningDelay += dt;
            if (_currentWarningDelay >= _warningTime)
            {
                warningStatus = FoeWarningStatus.Over;
            }
        }
    }
    #endregion

    #region 创建警报
    /// <summary>
    /// Takes a pooled effect node, shows the "normal" page, puts it on the enemy's x at the bottom
    /// of the effect layer, and starts Prepare. With animeTime 2.0 the delay is 1.2, so the warning
    /// plays for the last 0.8 seconds. If animeTime is below 0.8 the delay is negative, and Anime
    /// starts on the next update.
    /// </summary>
    public void createWarning(float animeTime, float width)
    {
        effectNode = mainNode.popWarningEffectNode();
        effectNode.page.selectedPage = "normal";
        mainNode.effectLayer.AddChild(effectNode);
        effectNode.SetPivot(0.5f, 1, true);//中心点（底部中间点）
        effectNode.xy = new Vector2(enemyNode.x, mainNode.effectLayer.height);
        effectNode.width = width;//显示区域长度
        _warningDelay = animeTime - _warningTime;
        warningStatus = FoeWarningStatus.Prepare;//状态：准备
    }

    private void playWarning()
    {
        // Does nothing once deleteWarning has cleared the node.
        if (effectNode != null)
        {
            effectNode.page.selectedPage = "warning";
            effectNode.warningAni.Play();//播放警报动画
        }
    }

    public void deleteWarning()
    {
        // effectNode is cleared after being pushed, so calling this again has no effect.
        if (effectNode != null)
        {
            //回收预警节点
            mainNode.pushWarningEffectNode(effectNode);
            effectNode = null;
        }
    }
    #endregion

    #endregion
}
