/*
 * Drives the player hero: builds its display node and helpers, runs its state machine, and turns
 * game events such as books, buffs, weapons, combos and hits into skills started by
 * triggerSkillInterval under string tags, so they can later be removed by tag. prepareCreate reads
 * heroData from the config, createNode builds the node and helpers and subscribes to weapon
 * events, and createExtraParts loads the states and enters HeroPrepare; deleteExtraParts and
 * deleteNode undo this. enableUpdate advances combos, the miss delay and floating text every
 * frame. Targeting helpers pick active enemies within a 50-unit vertical band on a chosen
 * horizontal side.
 */
using System.Collections.Generic;
using FairyGUI;
using GameLib.NotificationCenter;
using UnityEngine;

/// <summary>
/// Pairs the name of a skill to start with the tag it runs under; the buff and combo classes below
/// have the same shape.
/// </summary>
public class HeroBookSkillObject
{
    public string name { get; private set; }
    public string tag { get; private set; }

    public HeroBookSkillObject(string name, string tag)
    {
        this.name = name;
        this.tag = tag;
    }
}

public class HeroBuffSkillObject
{
    public string name { get; private set; }
    public string tag { get; private set; }

    public HeroBuffSkillObject(string name, string tag)
    {
        this.name = name;
        this.tag = tag;
    }
}

public class HeroComboSkillObject
{
    public string name { get; private set; }
    public string tag { get; private set; }

    public HeroComboSkillObject(string name, string tag)
    {
        this.name = name;
        this.tag = tag;
    }
}

public class Hero : HealthUnit
{
    public event OnHeroPosXChanged heroPosXChangedEvent;
    public event OnHeroAttack heroPrepareAttackEvent;
    public event OnHeroAttack heroAttackEvent;
    public event OnHeroOnAttack heroOnAttackEvent;
    public event OnAdventureWeaponGet adventureWeaponGetEvent;
    public event OnCustomAction heroBackStartEvent;
    public event OnCustomAction heroBackStopEvent;
    public event OnCustomAction killEnemyEvent;

    /// <summary>
    /// Book config ids that start a dedicated skill in addBook, each tagged "Book" plus the id. Ids
    /// not listed here and above 1000 take the combo path; any other id starts no skill.
    /// </summary>
    public static Dictionary<int, HeroBookSkillObject> BookSkillObjects = new Dictionary<int, HeroBookSkillObject>
    {
        { 3, new HeroBookSkillObject("HeroBookSkill3", string.Format("Book{0}", 3)) },
        { 4, new HeroBookSkillObject("HeroBookSkill4", string.Format("Book{0}", 4)) },
        { 5, new HeroBookSkillObject("HeroBookSkill5", string.Format("Book{0}", 5)) },
        { 7, new HeroBookSkillObject("HeroBookSkill7", string.Format("Book{0}", 7)) },
        { 8, new HeroBookSkillObject("HeroBookSkill8", string.Format("Book{0}", 8)) },
        { 10, new HeroBookSkillObject("HeroBookSkill10", string.Format("Book{0}", 10)) },
        { 11, new HeroBookSkillObject("HeroBookSkill11", string.Format("Book{0}", 11)) },
        { 15, new HeroBookSkillObject("HeroBookSkill15", string.Format("Book{0}", 15)) },
        { 19, new HeroBookSkillObject("HeroBookSkill19", string.Format("Book{0}", 19)) },
        { 20, new HeroBookSkillObject("HeroBookSkill20", string.Format("Book{0}", 20)) },
        { 22, new HeroBookSkillObject("HeroBookSkill22", string.Format("Book{0}", 22)) },
        { 24, new HeroBookSkillObject("HeroBookSkill24", string.Format("Book{0}", 24)) },
        { 25, new HeroBookSkillObject("HeroBookSkill25", string.Format("Book{0}", 25)) },
        { 35, new HeroBookSkillObject("HeroBookSkill35", string.Format("Book{0}", 35)) },
        { 26, new HeroBookSkillObject("HeroBookSkill26", string.Format("Book{0}", 26)) },
        { 27, new HeroBookSkillObject("HeroBookSkill27", string.Format("Book{0}", 27)) },
        { 28, new HeroBookSkillObject("HeroBookSkill28", string.Format("Book{0}", 28)) },
        { 29, new HeroBookSkillObject("HeroBookSkill29", string.Format("Book{0}", 29)) },
        { 30, new HeroBookSkillObject("HeroBookSkill30", string.Format("Book{0}", 30)) },
        { 31, new HeroBookSkillObject("HeroBookSkill31", string.Format("Book{0}", 31)) },
        { 32, new HeroBookSkillObject("HeroBookSkill32", string.Format("Book{0}", 32)) },
        { 33, new HeroBookSkillObject("HeroBookSkill33", string.Format("Book{0}", 33)) },
        { 34, new HeroBookSkillObject("HeroBookSkill34", string.Format("Book{0}", 34)) },
    };

    /// <summary>
    /// Keyed by buff type; any other buff type falls back to the generic HeroBuffSkill in addBook.
    /// </summary>
    public static Dictionary<string, HeroBuffSkillObject> BuffSkillObjects = new Dictionary<string, HeroBuffSkillObject>
    {
        { "vampire", new HeroBuffSkillObject("HeroBuffSkill2", "Buff") },
        { "shield", new HeroBuffSkillObject("HeroBuffSkill9", "Buff") },
    };

    
    /// <summary>
    /// Tag that is removed when the weapon animation changes and when all weapon skills are
    /// cleared.
    /// </summary>
    public static HashSet<string> CheckWeaponOverRemoveTags = new HashSet<string>() { "Equip" };
    /// <summary>
    /// Maps a weapon skill type to the skill it starts; triggerWeaponSkill starts nothing for a
    /// type missing here.
    /// </summary>
    public static Dictionary<int, string> EquipSkillObjects = new Dictionary<int, string>
    {
        { 1, "HeroWeaponSkill1" },
        { 2, "HeroWeaponSkill2" },
        { 5, "HeroWeaponSkill5" },
        { 6, "HeroWeaponSkill6" },
        { 7, "HeroWeaponSkill7" },
        { 8, "HeroWeaponSkill8" },
        { 9, "HeroWeaponSkill9" },
        { 10, "HeroWeaponSkill10" },
        { 11, "HeroWeaponSkill11" },
        { 12, "HeroWeaponSkill12" },
        { 13, "HeroWeaponSkill13" },
        { 14, "HeroWeaponSkill14" },
        { 15, "HeroWeaponSkill15" },
        { 16, "HeroWeaponSkill16" },
        { 17, "HeroWeaponSkill17" },
        { 18, "HeroWeaponSkill18" },
        { 19, "HeroWeaponSkill19" },
        { 20, "HeroWeaponSkill20" }
    };

    public HeroData heroData { get; private set; }
    /// <summary>
    /// Returns heroData, so base-class code that reads unitData works on the hero's data.
    /// </summary>
    public override HealthData unitData { get { return heroData; } }
    public EducationUI.HeroNode heroNode { get; private set; }
    public int atkAniIndex { get; set; }
    public float currentAttackDelay { get; set; }
    public float currentBackDelay { get; set; }
    public float attackMissDelay { get; set; }
    public bool chargeUpgrade = false;
    /// <summary>
    /// Reused list: findFrontTargets clears and refills it on each call, so an earlier result
    /// changes under any caller still holding it.
    /// </summary>
    public List<Foe> enemies { get; private set; }
    /// <summary>
    /// Equip type mapped to the tags of the skills started for that slot, which lets one slot's
    /// skills be removed alone.
    /// </summary>
    public Dictionary<int, HashSet<string>> weaponSkillTags { get; private set; }
    public UnitTextObject textObject { get; private set; }
    public HeroComboDisplayObject comboDisplayObject { get; private set; }

    public override string weaponClass
    {
        get
        {
            // Null while no weapon is equipped.
            if (heroData.weaponData == null)
                return null;
            return heroData.weaponData.config.aniName;
        }
    }

    /// <summary>
    /// Creates and stores an empty set on first use, so tags added to the returned set are kept.
    /// </summary>
    private HashSet<string> getWeaponSkillTags(int equipType)
    {
        HashSet<string> tags = null;
        if (weaponSkillTags.TryGetValue(equipType, out tags))
            return tags;
        
        tags = new HashSet<string>();
        weaponSkillTags[equipType] = tags;

        return tags;
    }

    protected override void prepareCreate()
    {
        base.prepareCreate();

        enemies = new List<Foe>();
        weaponSkillTags = new Dictionary<int, HashSet<string>>();

        // heroData comes from _config["data"]; the as cast gives null if that entry is not
        // HeroData.
        heroData = _config["data"] as HeroData;
        atkAniIndex = 0;
    }

    protected override void createNode()
    {
        base.createNode();

        // The node is taken from a pool here and returned by pushHeroNode in deleteNode. The
        // bottom-centre pivot plus y set to the layer height puts the hero's feet on the layer's
        // bottom edge.
        heroNode = mainNode.popHeroNode(heroData);
        mainNode.heroLayer.AddChildAt(heroNode, 0);
        node = heroNode;
        heroNode.SetPivot(0.5f, 1f, true);
        heroNode.y = mainNode.heroLayer.height;

        textObject = new UnitTextObject();
        textObject.startWithUnit(this);

        comboDisplayObject = new HeroComboDisplayObject();
        comboDisplayObject.startWithUnit(this);

        // Removing before adding keeps exactly one subscription for each handler if createNode
        // runs again on the same heroData.
        heroData.weaponAddedEvent -= weaponAddedEvent;
        heroData.weaponAddedEvent += weaponAddedEvent;
        heroData.weaponRemovedEvent -= weaponRemovedEvent;
        heroData.weaponRemovedEvent += weaponRemovedEvent;
    }

    public void reloadHeroNode()
    {
        heroNode.reloadSa();
    }

    protected override void createExtraParts()
    {
        base.createExtraParts();

        hideUICount += 1;

        // Registers every hero state and starts in HeroPrepare.
        stateMachine.Reload(new string[] {
            "HeroOver", 
            "HeroChange", 
            "HeroCharge", 
            "HeroChargeOver", 
            "HeroAwake", 
            "HeroAttack", 
            "HeroAttackOver", 
            "HeroBack", 
            "HeroBackOver", 
            "HeroDeath", 
            "HeroHold", 
            "HeroHurt", 
            "HeroPrepare",
            "HeroSkill"}, "HeroPrepare");
        stateMachine.Begin();

        mainNode.gameInfoNode.reload(mainData);
        mainNode.comboNode.Reload(heroData);
        mainNode.skillBtn.Reload(heroData);

        triggerSkillInterval("HeroHealthSkill", "Display", false, null, false);
        triggerSkillInterval("HeroAdventureEffect", "Display", false, null, false);

        chargeUpgrade = false;
    }

    protected override void deleteExtraParts()
    {
        // Dropping subscribers before the base teardown stops later handlers from firing on a
        // removed hero.
        heroPosXChangedEvent = null;
        heroOnAttackEvent = null;
        heroAttackEvent = null;
        adventureWeaponGetEvent = null;
        heroBackStartEvent = null;
        heroBackStopEvent = null;
        killEnemyEvent = null;

        base.deleteExtraParts();
    }

    protected override void deleteNode()
    {
        // Unsubscribes before the node and helpers go away, so weapon changes no longer reach this
        // hero.
        heroData.weaponAddedEvent -= weaponAddedEvent;
        heroData.weaponRemovedEvent -= weaponRemovedEvent;

        textObject.stop();
        textObject = null;

        comboDisplayObject.stop();
        comboDisplayObject = null;

        mainNode.pushHeroNode(node);
        base.deleteNode();
    }

    public override void enableUpdate(float dt)
    {
        base.enableUpdate(dt);

        updateCombo(dt);

        // Counts down by frame time and stops at zero; reloadAtkAniName resets it to 0.4.
        attackMissDelay -= dt;
        attackMissDelay = Mathf.Max(0f, attackMissDelay);

        textObject.update(dt);
    }

    public override void pause()
    {
        base.pause();
        // A time scale of 0 freezes the hero animation; resume sets it back to 1.
        heroNode.sa.timeScale = 0f;
    }

    public override void resume()
    {
        base.resume();
        heroNode.sa.timeScale = 1f;
    }

    public void triggerAttackEffect()
    {
        triggerSkillInterval("UnitAttackSkill", "Display", false);
    }

    public void triggerHealEffect(HealthObject healthObject)
    {
        triggerSkillInterval("UnitHealSkill", "Display", false, new Dictionary<string, object> { { "healthObject", healthObject } });
    }

    public void triggerHurtEffect(HealthObject healthObject)
    {
        triggerSkillInterval("UnitHurtSkill", "Display", false, new Dictionary<string, object> { { "healthObject", healthObject } });
    }

    public void triggerTextEffect(string text, float scale = 1f, float timeScale = 1f, string type = "heal", int weaponId = 0)
    {
        triggerSkillInterval("UnitTextSkill", "Display", false, new Dictionary<string, object> { { "text", text }, { "scale", scale }, { "timeScale", timeScale }, { "type", type }, {"weaponId", weaponId} });
    }

    public void setDirection(float direction)
    {
        heroNode.setDirection(direction);
    }

    public void prepareGame()
    {
        stateMachine.TryEnter("HeroPrepare");
    }

    public void startGame()
    {
        stateMachine.TryEnter("HeroAwake");
    }

    public void stopGame()
    {
        stateMachine.TryEnter("HeroOver");
    }

    public void movePositionX(float newX)
    {
        // Listeners receive the signed move before the node moves: going from 100 to 130 reports
        // +30.
        float oldX = node.x;
        if (heroPosXChangedEvent != null)
            heroPosXChangedEvent(newX - oldX);
        node.x = newX;
    }

    public void reloadAtkAniName()
    {
        // Cycles through 1..aniMax: from 0 the first call gives 1, and after aniMax it wraps back
        // to 1.
        atkAniIndex += 1;
        if (atkAniIndex > heroData.weaponData.config.aniMax)
            atkAniIndex = 1;

        attackMissDelay = 0.4f;
    }

    public void triggerAttackState(float direction, bool auto = false)
    {
        // When asked to attack away from the current facing, and not automatically,
        // findFrontTarget is checked on both sides. If only the requested side has an enemy, the
        // hero enters HeroBack instead of attacking.
        if (direction * this.direction < 0f && !auto)
        {
            Foe frontEnemy = findFrontTarget(direction);
            Foe backEnemy = findFrontTarget(-direction);
            if (frontEnemy != null && backEnemy == null)
            {
                stateMachine.TryEnter("HeroBack");
                return;
            }
        }
        // Facing changes only if the attack state can be entered, so a refused attack leaves the
        // direction untouched.
        if (!stateMachine.CanEnterState("HeroAttack"))
            return;
        if (direction > 0)
        {
            NotificationCenter.Default.Post("GuideRightAttacBtnkNotification");
        }
        setDirection(direction);
        stateMachine.TryEnter("HeroAttack");
    }

    public void triggerChargeState(float direction)
    {
        if (!stateMachine.CanEnterState("HeroCharge"))
            return;
        setDirection(direction);
        stateMachine.TryEnter("HeroCharge");
    }

    public event OnCustomAction heroChargeStartEvent;
    public event OnCustomAction heroChargeCancelEvent;
    public event OnCustomAction heroChargeStopEvent;

    public override void prepareTriggerAttack(Unit unit, float attackRate = 1)
    {
        // Base behaviour runs first, then hero listeners are told about the attack with the same
        // rate.
        base.prepareTriggerAttack(unit, attackRate);

        if (heroPrepareAttackEvent != null)
            heroPrepareAttackEvent(unit, attackRate);
    }

    public override void triggerAttack(Unit unit, float attackRate = 1)
    {
        base.triggerAttack(unit, attackRate);

        if (heroAttackEvent != null)
            heroAttackEvent(unit, attackRate);
    }

    public void triggerOnAttack(Foe enemy)
    {
        // Books 13 and 14 apply their effects only to a living enemy; vampire healing and
        // listeners run either way.
        if (!enemy.unitData.dead)
        {
            BookData bookData = heroData.heroBookData.getBookData(13);
            if (bookData != null)
            {
                enemy.triggerBookSecondaryEffect(this, bookData);
            }
            bookData = heroData.heroBookData.getBookData(14);
            if(bookData != null)
            {
                enemy.triggerBookDotEffect(this, bookData);
            }
        }
        if (heroData.checkVampire()) {
            triggerVampireRate(heroData.config.vampireHealth);
        }
        if (heroOnAttackEvent != null)
            heroOnAttackEvent(enemy);
    }

    public void triggerDeath()
    {
        mainData.triggerHeroDeath();
        stateMachine.TryEnter("HeroDeath");
    }

    public void triggerBackStart()
    {
        if (heroBackStartEvent != null)
        {
            heroBackStartEvent();
        }
    }

    public void triggerBackStop()
    {
        if (heroBackStopEvent != null)
            heroBackStopEvent();
    }

    public void killEnemy(Foe enemy)
    {
        heroData.killEnemy(enemy.enemyData);

        if (killEnemyEvent != null)
            killEnemyEvent();
    }

    /// <summary>
    /// Heal equals baseHealth × rate × (1 + powerup): 1000 × 0.05 × 1.2 gives 60.
    /// </summary>
    public void triggerVampireRate(double healthRate, int source = 0, int sourceParam = 0) {
        double value = heroData.baseHealth * healthRate * (1.0 + heroData.vampirePowerupRate);
        triggerVampire(value, source, sourceParam);
    }

    public void triggerVampire(double health, int source = 0, int sourceParam = 0)
    {

        changeHealth(this, health, source, sourceParam);
        heroData.triggerStatVampire();
    }

    public override HealthObject changeHealth(HealthUnit sourceUnit, double change, int source = 0, int sourceParam = 0, bool triggerAnime = true, bool triggerSound = true)
    {
        HealthObject healthObject = base.changeHealth(sourceUnit, change, source, sourceParam, triggerAnime, triggerSound);

        // A dodge skips the hurt effect but still reaches the death check. A hero that is no
        // longer active dies and the game is saved; otherwise a real hurt plays the hit sound,
        // counts the stat, enters HeroHurt and saves.
        if (healthObject.isHeal) {
            triggerHealEffect(healthObject);
        } else {
            if (!healthObject.isDodging) {
                triggerHurtEffect(healthObject);
            }

            if (!active)
            {
                triggerDeath();
                mainData.saveGameProgress();
            }
            else if (healthObject.isHurt)
            {
                if(triggerSound)
                    GameSoundManager.playSFX(CommonDefine.HitSFX, 0.6f);

                heroData.triggerStatHurtCount();
                stateMachine.TryEnter("HeroHurt");
                mainData.saveGameProgress();
            }
        }
        return healthObject;
    }

    public void chargeStart()
    {
        if (heroChargeStartEvent != null)
        {
            heroChargeStartEvent();
        }
    }

    public void chargeCancel()
    {
        if (heroChargeCancelEvent != null)
        {
            heroChargeCancelEvent();
        }
    }

    public void chargeStop()
    {
        if (heroChargeStopEvent != null)
        {
            heroChargeStopEvent();
        }
    }

    /// <summary>
    /// Records the selection in chapter data and saves the book params only when not loading a
    /// save; the combo is added in both cases. Returns true only for book 33 at level 1 or below.
    /// </summary>
    public bool addBook(BookConfig bookConfig, int addLevel, bool loadSaveData = false)
    {
        ChapterUIData chapterData = mainData.chapterData;
        if (!loadSaveData)
            chapterData.selectBookConfig(bookConfig, addLevel, chapterData.endlessStage);

        BookData bookData = heroData.addBook(bookConfig, chapterData.endlessStage, chapterData.unlockChapterId, addLevel, loadSaveData);

        HeroBookSkillObject skillObject = null;
        // A listed id starts its own skill. An id above 1000 starts a combo-book skill plus its
        // combo skill and shows the title text.
        if (BookSkillObjects.TryGetValue(bookData.config.id, out skillObject))
        {
            var paras = new Dictionary<string, object>()
            {
                { "data", bookData }
            };
            triggerSkillInterval(skillObject.name, skillObject.tag, true, paras);
        }
        else if (bookData.config.id > 1000)
        {
            var paras = new Dictionary<string, object>()
            {
                { "data", bookData }
            };
            triggerSkillInterval(ComboId.SkillNameByBookId(bookData.config.id), ComboId.SkillTagByBookId(bookData.config.id), false, paras);
            skillManager.startComboSkill(bookData, ComboId.BookSkillIdByBookId(bookData.config.id));
            comboDisplayObject.addText(Common.LocalizedStringForKey(bookData.config.objectConfig.Title));
        }

        if(!loadSaveData)
            heroData.heroBookData.saveParams(bookConfig, addLevel);

        addCombo(bookConfig);

        return bookData.config.id == 33 && bookData.level <= 1;
    }

    public void addBuff(BuffConfig buffConfig, bool viewAds = false)
    {
        mainData.chapterData.selectBuffConfig(buffConfig);
        BuffData buffData = heroData.reloadBuff(buffConfig, viewAds);

        var paras = new Dictionary<string, object>()
        {
            { "data", buffData }
        };

        HeroBuffSkillObject skillObject = null;
        // A buff type listed in BuffSkillObjects gets its own skill; every other type uses the
        // shared HeroBuffSkill, both tagged Buff.
        if (BuffSkillObjects.TryGetValue(buffData.config.type, out skillObject))
        {
            triggerSkillInterval(skillObject.name, skillObject.tag, false, paras);
        }
        else
        {
            triggerSkillInterval("HeroBuffSkill", "Buff", false, paras);
        }
    }

    public void addCombo(BookConfig bookConfig, bool viewAds = false)
    {
        heroData.heroComboData.addBook(bookConfig);
    }

    public void updateCombo(float dt, bool loadSaveData = false)
    {
        // Scans the combos only when update reports a change. Status 1 moves to 2 and starts the
        // combo skills; status 3 moves to 0 and stops them. Changing the status first keeps the
        // next scan from repeating the work.
        if(heroData.heroComboData.update(dt))
        {
            foreach (ComboBookData comboBookData in heroData.heroComboData.comboDatas)
            {
                if (comboBookData.status == 1)
                {
                    comboBookData.status = 2;
                    comboBookData.addSaveFlag(loadSaveData);
                    var paras = new Dictionary<string, object>()
                    {
                        { "data", comboBookData }
                    };
                    triggerSkillInterval(ComboId.SkillName(comboBookData.config.id), ComboId.SkillTag(comboBookData.config.id), true, paras);
                    skillManager.startComboSkill(comboBookData, ComboId.BookSkillId(comboBookData.config.id));
                    mainData.getCombo(comboBookData.config.id);
                    comboDisplayObject.addText(Common.LocalizedStringForKey(comboBookData.config.objectConfig.Title));
                }
                else if (comboBookData.status == 3)
                {
                    comboBookData.status = 0;
                    // Removes the display skill by the combo's tag and stops the managed combo
                    // skill as well.
                    removeSkillByTag(ComboId.SkillTag(comboBookData.config.id));
                    skillManager.stopComboSkill(comboBookData, ComboId.BookSkillId(comboBookData.config.id));
                }
            }
        }
    }

    public void resetEnergy()
    {
        heroData.resetEnergy();
    }

    public void changeEnergy(float change)
    {
        heroData.changeEnergy(change);
    }

    public Foe findNearestTarget()
    {
        return findNearestTarget(node);
    }

    /// <summary>
    /// Picks the assailable enemy within 50 units vertically that has the smallest horizontal gap,
    /// on either side; distanceY holds that horizontal gap.
    /// </summary>
    public Foe findNearestTarget(GComponent targetNode)
    {
        Foe target = null;
        float distanceY = float.MaxValue;
        foreach (Unit unit in unitMgr.activeEnemies())
        {
            if (!unit.assailable)
                continue;
            Foe foe = unit as Foe;
            if (Mathf.Abs(targetNode.y - foe.node.y) > 50f)
                continue;
            float dy = Mathf.Abs(targetNode.x - unit.node.x);
            if (dy < distanceY)
            {
                target = foe;
                distanceY = dy;
            }
        }
        return target;
    }

    public Foe findFrontTarget(float direction)
    {
        Foe target = null;
        float distanceY = float.MaxValue;
        foreach (Unit unit in unitMgr.activeEnemies())
        {
            if (!unit.assailable)
                continue;

            Foe foe = unit as Foe;

            // Keeps only enemies where (hero x − enemy x) × direction ≥ 0; for a positive
            // direction these are enemies at or below the hero's x.
            float heroDirection = (node.x - unit.node.x) * direction;
            if (heroDirection < 0f)
                continue;

            if (Mathf.Abs(node.y - foe.node.y) > 50f)
                continue;

            // Both branches give the non-negative horizontal gap on the chosen side, so the
            // smallest gap wins.
            float dy = direction > 0f ? node.x - unit.node.x : unit.node.x - node.x;
            if (dy < distanceY)
            {
                target = foe;
                distanceY = dy;
            }
        }
        return target;
    }

    public List<Foe> findFrontTargets(float direction, float range)
    {
        // Collects every assailable enemy on the chosen side that inAttackRange accepts.
        enemies.Clear();
        foreach (Unit unit in unitMgr.activeEnemies())
        {
            if (!unit.assailable)
                continue;

            Foe foe = unit as Foe;

            float distance = (node.x - unit.node.x) * direction;
            if (distance < 0f)
                continue;

            if (!inAttackRange(foe, range))
                continue;

            enemies.Add(foe);
        }
        return enemies;
    }

    public bool inAttackRange(HealthUnit target)
    {
        // Uses the equipped weapon's melee range, so a weapon must be equipped.
        return inAttackRange(target, heroData.weaponData.config.melee.range);
    }

    public bool inAttackRange(HealthUnit target, float range)
    {
        if (Mathf.Abs(node.y - target.node.y) > 50f)
            return false;

        float delta = range;

        // Measures toward the facing side against half of both widths plus the range: widths 100
        // and 80 with range 30 allow a gap of up to 120.
        if (isFaceRight)
            return target.node.x - node.x <= node.width / 2 + target.node.width / 2 + delta;
        else
            return node.x - target.node.x <= node.width / 2 + target.node.width / 2 + delta;
    }

    public void checkAniChanged()
    {
        // When the weapon animation changed, the node is reloaded and skills tagged Equip are
        // removed.
        if(heroData.checkAniChanged())
        {
            reloadHeroNode();
            removeSkillsByTags(CheckWeaponOverRemoveTags);
        }
    }

    public void addWeapon(WeaponInstanceData weaponInstanceData, bool fromAdventrue = false, bool tryToUse = false)
    {
        // Reloads the node only when the new weapon has an animation name, and fires the adventure
        // event only for adventure drops. It then starts the equip and display skills with the
        // same parameters and enters HeroHold.
        WeaponUIData weaponUIData = heroData.reloadWeapon(weaponInstanceData, tryToUse);

        if (weaponUIData.config.aniName != null)
            reloadHeroNode();
        
        if (fromAdventrue && adventureWeaponGetEvent != null)
            adventureWeaponGetEvent(weaponInstanceData);

        var paras = new Dictionary<string, object>()
        {
            { "data", weaponUIData },
            { "fromAdventrue", fromAdventrue },
            { "tryToUse", tryToUse } 
        };

        triggerSkillInterval("HeroEquipSkill", "Equip", true, paras);
        triggerSkillInterval("HeroWeaponEffect", "Display", false, paras);
        stateMachine.TryEnter("HeroHold");
    }

    public void triggerWeaponSkill(WeaponUIData weaponData)
    {
        // A weapon without instance data has no skills to start.
        if (weaponData.instanceData == null)
            return;

        HashSet<string> tags = getWeaponSkillTags(weaponData.config.equipType);
        foreach (var data in weaponData.instanceData.skillDatas)
        {
            string value;
            if (EquipSkillObjects.TryGetValue(data.Value.skillType, out value))
            {
                // Each skill gets a tag unique to its slot and type, e.g. equip type 2 and skill
                // type 5 give Equip_2_5, and the tag is recorded in that slot's set.
                string tag = string.Format("{0}_{1}_{2}", "Equip", weaponData.config.equipType, data.Value.skillType);
                var parameters = new Dictionary<string, object>()
                {
                    { "data", weaponData },
                    { "skillData", data.Value }
                };
                triggerSkillInterval(value, tag, true, parameters);

                tags.Add(tag);
            }
        }
    }

    public void clearWeaponSkill()
    {
        // Removes the recorded skills of every slot, then anything still tagged Equip.
        foreach (var pair in weaponSkillTags)
        {
            removeSkillsByTags(pair.Value);
        }

        removeSkillsByTags(CheckWeaponOverRemoveTags);
    }

    private void weaponAddedEvent(WeaponUIData weaponData)
    {
        triggerWeaponSkill(weaponData);
    }

    private void weaponRemovedEvent(WeaponUIData weaponData)
    {
        // Removes only the skills recorded for the removed weapon's equip slot.
        HashSet<string> tags = getWeaponSkillTags(weaponData.config.equipType);
        removeSkillsByTags(tags);
    }
}
