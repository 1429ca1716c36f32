/*
 * Holds one hero's battle state for a run on top of HealthData. It derives health, attack and
 * defense from education talents, equipped weapons, accessories and collected books. It also
 * tracks level, experience, combo, energy, skill charges, buffs, critical and dodge sources, and
 * per-run counters. Each stat lives in a HeroPropertyObject whose keyed base, rate and max entries
 * are rewritten and read back whenever something changes; the maximum is then recomputed, current
 * health is shifted by any gain, and the matching event is raised. A run starts with loadData,
 * which either builds fresh state through reset or restores a saved dictionary, and saveData
 * writes the same keys back into that dictionary.
 */
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Members used here but not declared here (health, maxHealth, attack, defense, baseHealth,
/// baseAttack, criticalDatas, dodgeDatas and the trigger counters) come from HealthData, and this
/// class writes them directly.
/// </summary>
public class HeroData : HealthData
{
    /// <summary>
    /// Key of the health and attack rate entries that saveData stores as additionAttackRate and
    /// additionHealthRate and reloadDataByData applies again. Only rate bonuses written under this
    /// key survive a save and reload.
    /// </summary>
    public const string additionKey = "addition";


    /// <summary>
    /// The save dictionary shared by loadData and saveData. saveData writes into this same
    /// instance, so loadData must run first; otherwise cacheData is still null when saveData
    /// indexes it.
    /// </summary>
    private Dictionary<string, object> cacheData;
    /// <summary>
    /// Each event is raised only after the state it reports has already changed. clearEvents drops
    /// the subscribers of every event declared here and then calls the base version.
    /// </summary>
    public event OnEnergyChanged changeEnergyEvent;
    public event OnLevelChanged changeLevelEvent;
    public event OnComboChanged changeComboEvent;
    public event OnKillEnemy killEnemyEvent;
    public event OnSkillStatusChanged skillStatusChangedEvent;
    public event OnBuffCountChanged changeBuffCountEvent;
    /// <summary>
    /// Four events share this delegate type. weaponAttackChangedEvent and weaponDefenseChangedEvent
    /// fire for every equipped weapon on each attack or defense. weaponRemovedEvent and
    /// weaponAddedEvent fire from reloadWeaponData.
    /// </summary>
    public event OnWeaponChanged weaponAttackChangedEvent;
    public event OnWeaponChanged weaponDefenseChangedEvent;
    public event OnWeaponChanged weaponRemovedEvent;
    public event OnWeaponChanged weaponAddedEvent;
    public event OnChangeAdditionalAttack additionalAttackChangedEvent;
    public event OnChangeAdditionalAttackRate additionAttackRateChangedEvent;
    public event OnChangeAdditionalHealthRate additionHealthRateChangedEvent;
    /// <summary>
    /// 英雄信息
    /// </summary>
    public HeroConfig config { get; private set; }
    /// <summary>
    /// 教育信息
    /// </summary>
    public EducationData educationData { get; private set; }
    /// <summary>
    /// 角色书本信息
    /// </summary>
    public HeroBookData heroBookData { get; private set; }
    /// <summary>
    /// 角色连击信息
    /// </summary>
    public HeroComboData heroComboData { get; private set; }
    /// <summary>
    /// 角色武器信息
    /// </summary>
    public HeroWeaponData heroWeaponData { get; private set; }

    
    /// <summary>
    /// Fallback main weapon built from the configured default weapon config. reloadDefaultWeapon
    /// uses it when no equipped type-0 weapon has instance data.
    /// </summary>
    public WeaponUIData defaultWeaponData { get; private set; }
    /// <summary>
    /// Current main weapon. After reloadDefaultWeapon it is either an equipped type-0 weapon with
    /// instance data or defaultWeaponData.
    /// </summary>
    public WeaponUIData weaponData { get; private set; }
    /// <summary>
    /// Equipped weapons. reloadWeaponData removes the existing weapon of an equipType before adding
    /// the new one, so changes made through it keep one weapon per type.
    /// </summary>
    public List<WeaponUIData> equipDatas { get; private set; }
    /// <summary>
    /// Weapons displaced by a trial weapon, at most one per equipType via reloadWeapon.
    /// checkAniChanged puts them back once the trial weapon is over.
    /// </summary>
    public List<WeaponUIData> originEquipDatas { get; private set; }
    /// <summary>
    /// Scratch list that checkAniChanged clears and refills on each call.
    /// </summary>
    public List<WeaponUIData> checkEquipDatas { get; private set; }
    /// <summary>
    /// Assigned by reference from educationData.selectAccInstances in resetBase, so it is the same
    /// dictionary object, not a copy.
    /// </summary>
    public Dictionary<int, AccInstanceData> accDatas { get; private set; }
    public List<BuffData> buffDatas { get; private set; }
    public GoodEvilConfig goodevilConfig { get; private set; }
    /// <summary>
    /// Effects of the current good/evil config, looked up by the keys "vampireRate", "increaseGold"
    /// and "increaseDamage". A missing key means that effect adds nothing.
    /// </summary>
    public Dictionary<string, GoodEvilEffectConfig> effectConfigs { get; private set; }
    /// <summary>
    /// Set by resetBase. In endless mode, base health is the hero config's health, and weapons and
    /// education contribute nothing to health or defense.
    /// </summary>
    public bool endlessStage { get; private set; }
    public HeroPropertyObject healthObj { get; private set; }
    public HeroPropertyObject attackObj { get; private set; }
    public HeroPropertyObject defenseObj { get; private set; }
    /// <summary>
    /// Maps equipType to the summed effect of every selected accessory aimed at that type, rebuilt
    /// in resetBase and read through getWeaponAddition.
    /// </summary>
    public Dictionary<int, double> weaponAdditions { get; private set; }
    /// <summary>
    /// Maps bookId to the summed accessory effect on that book at each accessory's level, read
    /// through getBookAccRate and hasBookAccRate.
    /// </summary>
    public Dictionary<int, double> bookAdditions { get; private set; }
    /// <summary>
    /// Maps bookId to the accessories that affect it, in the order resetBase met them.
    /// </summary>
    public Dictionary<int, List<AccInstanceData>> bookAccDatas { get; private set; }
    /// <summary>
    /// Ad-watch counters keyed by book quality. resetBookAdsCount fills keys 1 to 4, and key 4 is
    /// also the counter used by hasRefreshAdsBook and watchRefreshAds.
    /// </summary>
    public Dictionary<int, int> bookAdsCounts { get; private set; }
    /// <summary>
    /// Multiplicative factor: reset to 1 in resetBase and multiplied by each changeAttackRate call.
    /// </summary>
    public float attackRate { get; protected set; }
    public bool midas { get; set; }
    public bool skill { get; private set; }
    public int skillCount { get; private set; }
    public bool benumbBook { get; set; }
    /// <summary>
    /// hasBack and hasChargeAttack are one-shot flags: reading realAttack clears both.
    /// </summary>
    public bool hasBack { get; set; }
    public bool hasChargeAttack { get; set; }
    public float backMoveRate { get; set; }
    public float backAtkRate { get; set; }
    /// <summary>
    /// vampirePowerupRate and invinciblePowerupTime only accumulate through their change methods
    /// and return to zero in resetBase.
    /// </summary>
    public double vampirePowerupRate { get; private set; }
    public float invinciblePowerupTime { get; private set; }
    public float energy { get; private set; }
    /// <summary>
    /// originLevel and originExp snapshot level and exp at the last changeWave or load, and revive
    /// rolls level and exp back to them.
    /// </summary>
    public int originLevel { get; private set; }
    public int originExp { get; private set; }
    public int level { get; private set; }
    public int exp { get; private set; }
    public int comboCount { get; private set; }
    /// <summary>
    /// Running sum of the max health of every enemy passed to killEnemy.
    /// </summary>
    public double totalEnemyHealth { get; private set; }
    /// <summary>
    /// Attacks counted since the last vampire roll; checkVampire resets it to zero when it rolls.
    /// </summary>
    public int vampireAttackCount { get; private set; }
    
    /// <summary>
    /// Recomputed on every read from the health talent plus the martial root's health, so it
    /// follows education changes without caching.
    /// </summary>
    public double growthHealth
    {
        get
        {
            return educationData.hpTalentData.value + educationData.martialDataRoot.health;
        }
    }
    /// <summary>
    /// Same pattern as growthHealth, using the attack talent plus the martial root's attack.
    /// </summary>
    public double growthAttack
    {
        get
        {
            return educationData.atkTalentData.value + educationData.martialDataRoot.attack;
        }
    }
    public double selectBookCount
    {
        get
        {
            return educationData.chooseBookTalentData.value;
        }
    }
    /// <summary>
    /// triggerVampireCount, midasGoldCount and triggerHurtCount are run statistics that reset
    /// zeroes and saveData persists.
    /// </summary>
    public int triggerVampireCount { get; set; }
    public double midasGoldCount { get; set; }
    public int triggerHurtCount { get; private set; }
    #region 属性
    /// <summary>
    /// 伤害减免
    /// 暂时没有
    /// </summary>
    public override double reduceDamage
    {
        // Always 0, so the base class sees no damage reduction from this property.
        get { return 0.0; }
    }
    /// <summary>
    /// 吸血概率
    /// </summary>
    public float vampireRate
    {
        get
        {
            // Configured rate plus the good/evil "vampireRate" effect when present. For example,
            // 0.1 plus an effect of 0.05 gives 0.15, which checkVampire compares with a random
            // roll.
            GoodEvilEffectConfig effectConfig = DictionaryConvert.objectValue<string, GoodEvilEffectConfig>(effectConfigs, "vampireRate", null);
            return config.vampireRate + (effectConfig == null ? 0 : effectConfig.value);
        }
    }
    /// <summary>
    /// 实际攻击力(附带反击)
    /// </summary>
    public double realAttack
    {
        // Reading this property has side effects, so read it once per hit. A second read after a
        // back attack no longer includes the book 21 bonus.
        get
        {
            double result = attack;
            if (hasBack)
            {
                BookData bookData = heroBookData.getBookData(21);
                if (bookData != null)
                {
                    // Extra damage scales with the hero's baseAttack from the last getMaxAttack
                    // call. For example, realValue 0.5, accRate 1.2, baseAttack 100 and
                    // backAtkRate 1 add 0.5*1.2*100*1 = 60.
                    result += (bookData.realValue * bookData.accRate) * baseAttack * backAtkRate;
                }
                // Clearing the flag here limits the back-attack bonus to the one read that follows
                // setting hasBack.
                hasBack = false;
            }
            if (hasChargeAttack)
            {
                hasChargeAttack = false;
            }
            return result;
        }
    }
    /// <summary>
    /// 增加的金币数
    /// </summary>
    public float increaseGold
    {
        get
        {
            // Returns the raw effect value, or 0 when the current good/evil config has no
            // "increaseGold" entry.
            GoodEvilEffectConfig effectConfig = DictionaryConvert.objectValue<string, GoodEvilEffectConfig>(effectConfigs, "increaseGold", null);
            if (effectConfig != null)
            {
                return effectConfig.value;
            }
            return 0;
        }
    }
    /// <summary>
    /// 迟缓状态
    /// </summary>
    public override bool benumb
    {
        get
        {
            // Mirrors benumbBook, which addBook sets for book 12 and reloadDataByData restores
            // from the save.
            return benumbBook;
        }
    }
    /// <summary>
    /// 是否自动攻击
    /// </summary>
    public bool autoAttack
    {
        get
        {
            // True only while book 15 is owned with a level above 0.
            BookData bookData = heroBookData.getBookData(15);
            return bookData != null && bookData.level > 0;
        }
    }
    /// <summary>
    /// 是否能蓄力
    /// </summary>
    public bool canCharge
    {
        get
        {
            BookData bookData = heroBookData.getBookData(16);
            return bookData != null && bookData.level > 0;
        }
    }
    /// <summary>
    /// 触发蓄力的时间
    /// </summary>
    public float triggerChargeTime
    {
        get
        {
            // With book 16 absent it returns float.MaxValue, so any elapsed charge time compared
            // against it stays below the threshold.
            BookData bookData = heroBookData.getBookData(16);
            if (bookData == null)
            {
                return float.MaxValue;
            }
            return bookData.config.triggerTime;
        }
    }
    /// <summary>
    /// 自动攻击协程等待时间
    /// </summary>
    public float autoAttackDelay
    {
        get
        {
            // Uses book 15's first-level config value as the delay; without the book it falls back
            // to 0.6.
            BookData bookData = heroBookData.getBookData(15);
            if (bookData == null)
            {
                return 0.6f;
            }
            return (float)bookData.config.getFirstLevelValue();
        }
    }
    /// <summary>
    /// 闪避后退倍率
    /// </summary>
    public float stepbackRate
    {
        get
        {
            return 1.536f;
        }
    }
    /// <summary>
    /// 每次杀死敌人获得的金币
    /// </summary>
    public double midasValue
    {
        get
        {
            // Book 9's realValue per kill, or 0 while book 9 is not owned.
            BookData bookData = heroBookData.getBookData(9);
            if (bookData != null)
            {
                return bookData.realValue;
            }
            return 0;
        }
    }
    /// <summary>
    /// 是否能使用技能
    /// </summary>
    public bool canUseSkill
    {
        get
        {
            // Requires both the skill flag and at least one remaining charge; triggerSkill clears
            // the flag when the charges run out.
            return skill && skillCount > 0;
        }
    }
    public bool autoSelect
    {
        get
        {
            BookData bookData = heroBookData.getBookData(34);
            return bookData != null && bookData.level > 0;
        }
    }
    #endregion
    /// <summary>
    /// All collections are created once here. resetBase and reset later clear them rather than
    /// replace them, so outside references to these lists stay valid. The final reset reads config,
    /// educationData and the weapon and good/evil data handlers, so those must be usable at
    /// construction.
    /// </summary>
    public HeroData(HeroConfig config, EducationData educationData)
    {
        this.config = config;
        this.educationData = educationData;
        this.heroBookData = new HeroBookData();
        this.heroComboData = new HeroComboData();
        this.heroWeaponData = new HeroWeaponData();
        this.buffDatas = new List<BuffData>();
        this.equipDatas = new List<WeaponUIData>();
        this.originEquipDatas = new List<WeaponUIData>();
        this.checkEquipDatas = new List<WeaponUIData>();
        this.bookAdsCounts = new Dictionary<int, int>();
        this.weaponAdditions = new Dictionary<int, double>();
        this.bookAdditions = new Dictionary<int, double>();
        this.bookAccDatas = new Dictionary<int, List<AccInstanceData>>();
        this.healthObj = new HeroPropertyObject();
        this.attackObj = new HeroPropertyObject();
        this.defenseObj = new HeroPropertyObject();
        reset();
    }
    public List<AccInstanceData> getAccInstanceDataByBookId(int bookId)
    {
        // Returns null when no selected accessory targets the book.
        return DictionaryConvert.objectValue<int, List<AccInstanceData>>(bookAccDatas, bookId, null);
    }
    /// <summary>
    /// Returns 1 plus the summed accessory effect for the type. For example, two accessories of 0.1
    /// and 0.2 on type 0 give 1.3, and a type with no accessory gives 1.
    /// </summary>
    public double getWeaponAddition(int equipType)
    {
        double result = 0;
        weaponAdditions.TryGetValue(equipType, out result);
        return 1 + result;
    }
    public double getBaseHealth()
    {
        // Endless mode ignores education growth and weapons, using only the configured base
        // health.
        if (endlessStage)
        {
            healthObj.setBase("base", config.health);
            healthObj.setBase("weapon", 0);
        }
        else
        {
            double growthHealth = this.growthHealth;
            double weaponHealth = 0;
            foreach (WeaponUIData weapon in equipDatas)
            {
                if (weapon.config.countByPercent)
                {
                    // Percent weapons scale with growth. For example, growth 200, healthRate 0.1
                    // and an addition of 1.3 contribute 200*0.1*1.3 = 26; a flat weapon with
                    // healthRate 50 contributes 50*1.3 = 65.
                    weaponHealth += growthHealth * weapon.healthRate * getWeaponAddition(weapon.config.equipType);
                }
                else
                {
                    weaponHealth += weapon.healthRate * getWeaponAddition(weapon.config.equipType);
                }
            }
            healthObj.setBase("base", growthHealth);
            healthObj.setBase("weapon", weaponHealth);
        }
        // The "base" and "weapon" entries are combined by HeroPropertyObject; this method only
        // refreshes them before reading the result.
        return healthObj.baseResult;
    }
    /// <summary>
    /// Previews one weapon's health using the "base" rate entry but not the accessory addition. A
    /// null weapon gives 0, and a percent weapon gives growthHealth*healthRate*baseRate.
    /// </summary>
    public double getWeaponHealth(WeaponUIData weaponData)
    {
        double baseRate = healthObj.getBaseRate("base");
        float weaponRate = weaponData == null ? 0 : weaponData.healthRate;
        if (weaponData != null && weaponData.config.countByPercent)
        {
            return growthHealth * weaponRate * baseRate;
        }
        else
        {
            return weaponRate * baseRate;
        }
    }
    public double getMaxHealth()
    {
        // Stores the fresh base value in the inherited baseHealth, which getLevelString and
        // getCurrentLevelString later read without recomputing.
        baseHealth = getBaseHealth();
        return healthObj.maxResult;
    }
    public double getBaseAttack()
    {
        double growthAttack = this.growthAttack;
        double weaponAttack = 0;
        foreach (WeaponUIData weapon in equipDatas)
        {
            if (weapon.config.countByPercent)
            {
                // Same percent-or-flat split as health. For example, growth 100, attackRate 0.5
                // and an addition of 1 add 50 to the "weapon" entry.
                weaponAttack += growthAttack * weapon.attackRate * getWeaponAddition(weapon.config.equipType);
            }
            else
            {
                weaponAttack += weapon.attackRate * getWeaponAddition(weapon.config.equipType);
            }
        }
        attackObj.setBase("base", growthAttack);
        attackObj.setBase("weapon", weaponAttack);
        return attackObj.baseResult;
    }
    public double getWeaponAttack(WeaponUIData weaponData)
    {
        // Preview mirroring getWeaponHealth, scaled by the "base" attack rate entry only.
        double baseRate = attackObj.getBaseRate("base");
        float weaponRate = weaponData == null ? 0 : weaponData.attackRate;
        if (weaponData != null && weaponData.config.countByPercent)
        {
            return growthAttack * weaponRate * baseRate;
        }
        else
        {
            return weaponRate * baseRate;
        }
    }
    public double getMaxAttack()
    {
        // Refreshes the inherited baseAttack as a side effect; realAttack and the book text
        // helpers read that cached value.
        baseAttack = getBaseAttack();
        return attackObj.maxResult;
    }
    public double getMaxDefense()
    {
        if (endlessStage)
        {
            defenseObj.setBase("base", 0);
            defenseObj.setBase("weapon", 0);
        }
        else
        {
            double weaponDefense = 0;
            foreach (WeaponUIData weapon in equipDatas)
            {
                // Defense from weapons is always flat (defense times the accessory addition);
                // countByPercent is not consulted here.
                weaponDefense += weapon.defense * getWeaponAddition(weapon.config.equipType);
            }
            // Base defense is the damage-reduction talent plus the martial root's defense.
            defenseObj.setBase("base", educationData.reduceDamageTalentData.value + educationData.martialDataRoot.defense);
            defenseObj.setBase("weapon", weaponDefense);
        }
        return defenseObj.maxResult;
    }
    /// <summary>
    /// Current health follows the maximum. For example, with max 100 and health 60, raising max to
    /// 120 gives 80, while lowering max to 90 keeps 60, and with health 95 a max of 90 clamps to
    /// 90.
    /// </summary>
    public void changeBaseHealth(double health, bool byAdd = true, string key = "base")
    {
        // Both calls refresh the "base" and "weapon" entries, so a change to a key other than
        // "base" or "weapon" is read together with current equipment.
        double originMaxHealth = getMaxHealth();
        healthObj.setBase(key, health, byAdd);
        double newMaxHealth = getMaxHealth();
        maxHealth = newMaxHealth;
        if (newMaxHealth > originMaxHealth)
        {
            this.health += newMaxHealth - originMaxHealth;
        }
        else
        {
            this.health = Mathd.Min(this.health, maxHealth);
        }
        triggerHealthEvent();
    }
    /// <summary>
    /// 修改额外生命值【该生命值跟base和weapon一样是累加性】 
    /// </summary>
    /// <param name="health">要改变的生命值</param>
    public void changeAdditionalHealth(double health)
    {
        double originMaxHealth = getMaxHealth();
        // Writes the "extra" max entry and then applies the same grow-or-clamp rule to current
        // health as changeBaseHealth.
        healthObj.setMax("extra", health);
        double newMaxHealth = getMaxHealth();
        maxHealth = newMaxHealth;
        if (newMaxHealth > originMaxHealth)
        {
            this.health += (newMaxHealth - originMaxHealth);
        }
        else
        {
            this.health = Mathd.Min(this.health, maxHealth);
        }
        triggerHealthEvent();
    }
    /// <summary>
    /// 修改生命值倍率，该属性的值是累乘的
    /// </summary>
    /// <param name="healthRate"></param>
    /// <param name="showAni"></param>
    public double changeAdditionalHealthRate(double healthRate, bool showAni = false, bool byAdd = true, string key = "base")
    {
        // Returns the change in max health, which is also passed to additionHealthRateChangedEvent
        // after the health event fires.
        double originMaxHealth = getMaxHealth();
        healthObj.setBaseRate(key, healthRate, byAdd);
        double newMaxHealth = getMaxHealth();
        maxHealth = newMaxHealth;
        if (newMaxHealth > originMaxHealth)
        {
            health += (newMaxHealth - originMaxHealth);
        }
        else
        {
            health = Mathd.Min(health, maxHealth);
        }
        triggerHealthEvent();
        double change = maxHealth - originMaxHealth;
        if (additionHealthRateChangedEvent != null)
        {
            additionHealthRateChangedEvent(change, showAni);
        }
        return change;
    }
    /// <summary>
    /// 修改额外的攻击力
    /// </summary>
    /// <param name="attack"></param>
    /// <param name="showAni"></param>
    public void changeAdditionalAttack(double attack, bool showAni = false, bool byAdd = true, string key = "extra")
    {
        // Writes a max entry (default key "extra") and then stores the recomputed total in attack;
        // the event receives only the difference.
        double originAttack = getMaxAttack();
        //修改攻击力的target
        attackObj.setMax(key, attack, byAdd);
        //监听攻击力的属性并通知到UI
        this.attack = getMaxAttack();
        if (additionalAttackChangedEvent != null)
        {
            additionalAttackChangedEvent(this.attack - originAttack, showAni);
        }
    }
    /// <summary>
    /// 修改攻击力的倍率
    /// </summary>
    /// <param name="attackRate"></param>
    /// <param name="showAni"></param>
    public double changeAdditionalAttackRate(double attackRate, bool showAni = false, bool byAdd = true, string key = "base")
    {
        // Rate changes default to the "base" key; reloadDataByData and the saved rates use
        // additionKey instead. The return value is the resulting change in attack.
        double originAttack = getMaxAttack();
        attackObj.setBaseRate(key, attackRate, byAdd);
        attack = getMaxAttack();
        double change = this.attack - originAttack;
        if (additionAttackRateChangedEvent != null)
        {
            additionAttackRateChangedEvent(change, showAni);
        }
        return change;
    }
    public void changeAttackRate(float attackRate)
    {
        // Multiplies rather than adds. For example, calls with 1.2 and then 1.5 leave attackRate
        // at 1 * 1.2 * 1.5 = 1.8 until the next resetBase.
        this.attackRate *= attackRate;
    }
    public void changeVampirePowerupRate(double vampirePowerupRate)
    {
        this.vampirePowerupRate += vampirePowerupRate;
    }
    public void changeInvinciblePowerupTime(float invinciblePowerupTime)
    {
        this.invinciblePowerupTime += invinciblePowerupTime;
    }
    public override void triggerAttack()
    {
        // Only equipType 0 weapons count a use, but weaponAttackChangedEvent fires for every
        // equipped weapon.
        foreach (WeaponUIData equip in equipDatas)
        {
            if (equip.config.equipType == 0)
            {
                equip.addCurrentCount();
            }
            if (weaponAttackChangedEvent != null)
            {
                weaponAttackChangedEvent(equip);
            }
        }
        foreach (BuffData buff in buffDatas)
        {
            // Only buffs whose config trigger is "attack" react; defense-triggered buffs are
            // handled in triggerDefense.
            if (buff.config.trigger != "attack")
            {
                continue;
            }
            buff.attack();
            if (changeBuffCountEvent != null)
            {
                changeBuffCountEvent(buff);
            }
        }
    }
    public override void triggerDefense()
    {
        // The base behaviour runs first, then equipType 2 weapons count a use and every weapon
        // raises weaponDefenseChangedEvent.
        base.triggerDefense();
        foreach (WeaponUIData equip in equipDatas)
        {
            if (equip.config.equipType == 2)
            {
                equip.addCurrentCount();
            }
            if (weaponDefenseChangedEvent != null)
            {
                weaponDefenseChangedEvent(equip);
            }
        }
        foreach (BuffData buff in buffDatas)
        {
            if (buff.config.trigger != "defense")
            {
                continue;
            }
            buff.defense();
            if (changeBuffCountEvent != null)
            {
                changeBuffCountEvent(buff);
            }
        }
    }
    /// <summary>
    /// Runs the weapon half of triggerAttack without touching buffs.
    /// </summary>
    public void triggerAttackTryToUseCount()
    {
        //稻草人每次攻击应该触发武器使用次数的动画
        foreach (WeaponUIData equip in equipDatas)
        {
            if (equip.config.equipType == 0)
            {
                equip.addCurrentCount();
            }
            if (weaponAttackChangedEvent != null)
            {
                weaponAttackChangedEvent(equip);
            }
        }
    }
    /// <summary>
    /// 重置能量
    /// </summary>
    public void resetEnergy()
    {
        // Sets energy to zero and reports it; triggerCanUseSkill(true, ...) later refills it to
        // config.skillEnergy.
        this.energy = 0;
        if (changeEnergyEvent != null)
        {
            changeEnergyEvent(this.energy);
        }
    }
    /// <summary>
    /// 改变能量
    /// </summary>
    public void changeEnergy(float energy)
    {
        //当没有触发技能时，不统计看连击经验
        if (!skill)
        {
            return;
        }
        // The clamp applies to each increment, not to the total. For example, with skillEnergy 100
        // an argument of 150 adds 100, and 30 adds 30.
        this.energy += Mathf.Min(config.skillEnergy, energy);
        if (changeEnergyEvent != null)
        {
            changeEnergyEvent(this.energy);
        }
    }
    /// <summary>
    /// 重置连击数目
    /// </summary>
    public void resetCombo()
    {
        comboCount = 0;
        if (changeComboEvent != null)
        {
            changeComboEvent(comboCount);
        }
    }
    public void killEnemy(FoeData enemyData)
    {
        // Accumulates the enemy's max health before experience and combo advance, then raises
        // killEnemyEvent last.
        totalEnemyHealth += enemyData.maxHealth;
        addExp();
        addCombo();
        if (killEnemyEvent != null)
        {
            killEnemyEvent();
        }
    }
    public void changeWave()
    {
        // Marks the current level and exp as the rollback point that revive returns to.
        this.originLevel = level;
        this.originExp = exp;
    }
    public void addCombo()
    {
        comboCount += 1;
        if (changeComboEvent != null)
        {
            changeComboEvent(comboCount);
        }
    }
    public void addExp()
    {
        // Each kill adds one experience point, and the loop may level up more than once. For
        // example, at level 1 needing 3 with exp 5 after the increment, exp becomes 2 at level 2;
        // if level 2 needs 4, the loop stops there.
        this.exp += 1;
        //升级
        do
        {
            ChapterLevelConfig config = educationData.chapterData.getLevelConfig(this.level);
            // A null level config (no entry for this level) stops levelling, so the hero stays at
            // the last configured level while exp keeps growing.
            if (config == null || this.exp < config.exp)
            {
                break;
            }
            this.exp -= config.exp;
            this.level += 1;
        } while (this.exp > 0);
        if (changeLevelEvent != null)
        {
            changeLevelEvent(this.level, this.exp, false);
        }
    }
    private void resetBase(bool endless = false, bool loadSavedData = false)
    {
        // Shared by reset and reloadDataByData. It rebuilds equipment, accessories and stats but
        // leaves level, exp and counters to the caller.
        endlessStage = endless;
        criticalDatas.Clear();
        dodgeDatas.Clear();
        heroBookData.clear();
        heroComboData.clear();
        buffDatas.Clear();
        weaponData = null;
        originEquipDatas.Clear();
        equipDatas.Clear();
        // Rebuilt from the weapon handler's selected instances, with skill data from
        // heroWeaponData. heroWeaponData must therefore be initialized before this runs, which
        // both load paths do.
        foreach (WeaponInstanceData weaponData in DataHandler<WeaponDataHandler>.Instance.selectedWeaponDatas)
        {
            equipDatas.Add(new WeaponUIData(weaponData, heroWeaponData.getSkillData(weaponData.config.equipType), false, loadSavedData));
        }
        accDatas = educationData.selectAccInstances;
        goodevilConfig = ConfigHandler<GoodEvilDataHandler>.Instance.getCurrentGoodEvilConfig();
        effectConfigs = goodevilConfig.effectConfigs;
        WeaponConfig defaultWeaponConfig = DataHandler<WeaponDataHandler>.Instance.configRoot.defaultWeaponConfig;
        defaultWeaponData = new WeaponUIData(defaultWeaponConfig);
        // Runs after equipDatas is rebuilt so the main weapon points at a current instance.
        reloadDefaultWeapon();
        weaponAdditions.Clear();
        // Accessories aimed at the same equipType add up. For example, effects 0.1 and 0.15 on
        // type 2 store 0.25, and getWeaponAddition then returns 1.25.
        foreach (KeyValuePair<int, AccInstanceData> pair in accDatas)
        {
            double value = 0;
            weaponAdditions.TryGetValue(pair.Value.additionalEquipType, out value);
            value += pair.Value.effect;
            weaponAdditions[pair.Value.additionalEquipType] = value;
        }
        bookAdditions.Clear();
        bookAccDatas.Clear();
        foreach (KeyValuePair<int, AccInstanceData> pair in accDatas)
        {
            // An accessory can boost several books; each book's entry adds getEffect at the
            // accessory's level, and the accessory is listed under every book it touches.
            foreach (AccInstanceBookConfig bookConfig in pair.Value.config.books)
            {
                double value = 0;
                bookAdditions.TryGetValue(bookConfig.bookId, out value);
                value += bookConfig.getEffect(pair.Value.level);
                bookAdditions[bookConfig.bookId] = value;
                List<AccInstanceData> accDatas = null;
                if (!bookAccDatas.TryGetValue(bookConfig.bookId, out accDatas))
                {
                    accDatas = new List<AccInstanceData>();
                    bookAccDatas[bookConfig.bookId] = accDatas;
                }
                accDatas.Add(pair.Value);
            }
        }
        // Each property object is cleared and its "base" rate set to 1 before its maximum is
        // recomputed, so bonus entries from a previous run do not carry over.
        healthObj.clear();
        healthObj.setBaseRate("base", 1);
        this.maxHealth = getMaxHealth();
        attackObj.clear();
        attackObj.setBaseRate("base", 1);
        this.attack = getMaxAttack();
        defenseObj.clear();
        defenseObj.setBaseRate("base", 1);
        this.defense = getMaxDefense();
        hasBack = false;
        hasChargeAttack = false;
        backMoveRate = 1;
        backAtkRate = 1;
        vampirePowerupRate = 0;
        invinciblePowerupTime = 0;
        attackRate = 1;
    }
    public bool hasBookAccRate(int bookId)
    {
        double value = 0;
        return bookAdditions.TryGetValue(bookId, out value);
    }
    public double getBookAccRate(int bookId)
    {
        double value = 0;
        bookAdditions.TryGetValue(bookId, out value);
        // For example, a summed effect of 0.2 returns 1.2; addBook passes this to the book and the
        // text helpers multiply by it.
        return value + 1;
    }
    public void reset(bool endless = false, bool loadSavedData = false)
    {
        // Counters are zeroed after resetBase, and originLevel and originExp are set before revive
        // so that revive restores level 1 with exp 0.
        resetBase(endless, loadSavedData);
        originLevel = 1;
        originExp = 0;
        comboCount = 0;
        resetBookAdsCount();
        midas = false;
        benumbBook = false;
        vampireAttackCount = 0;
        totalEnemyHealth = 0;
        invincibleDefenseCount = 0;
        triggerVampireCount = 0;
        triggerCriticalCount = 0;
        triggerKillImmediatelyCount = 0;
        triggerDodgeCount = 0;
        midasGoldCount = 0;
        triggerHurtCount = 0;
        // Rebuilds the combo list from heroComboData's states after resetBase has cleared
        // heroComboData.
        reloadCombo();
        revive();
        // Ends with the skill disabled and no charges.
        triggerCanUseSkill(false, 0);
    }
    public override void revive()
    {
        // Runs the base revive, then rolls level and exp back to the wave snapshot and reports
        // them with the flag set to true.
        base.revive();
        level = originLevel;
        exp = originExp;
        changeAdditionalHealthRate(10, false, true, "evilSpirit");
        changeAdditionalAttackRate(10, false, true, "evilSpirit");
        if (changeLevelEvent != null)
        {
            changeLevelEvent(level, exp, true);
        }
    }
    private void resetBookAdsCount()
    {
        // Writes keys 1 to 4 only. Any quality passed to hasUpgradeAdsBook or watchAdsBook must be
        // one of these keys, or a key restored from the save, or the dictionary indexer throws.
        for (int i = 1; i < 5; i++)
        {
            bookAdsCounts[i] = 0;
        }
    }
    public BuffData reloadBuff(BuffConfig buffConfig, bool viewAds = false)
    {
        // Buffs of type "criticalAttack" also register a critical entry before joining buffDatas;
        // addCriticalByBuff still skips buffs that are over or have no critical value.
        BuffData buff = new BuffData(buffConfig, viewAds);
        if (buff.config.type == "criticalAttack")
        {
            addCriticalByBuff(buff);
        }
        buffDatas.Add(buff);
        return buff;
    }
    public bool checkVampire()
    {
        bool success = false;
        // Rolls only on every config.vampireAttackCount-th call. For example, with a count of 3,
        // calls one and two return false without rolling, and call three rolls against vampireRate
        // and restarts the counter.
        vampireAttackCount++;
        if (vampireAttackCount >= config.vampireAttackCount)
        {
            success = FloatConvert.toCCRandom01(1) <= vampireRate;
            vampireAttackCount = 0;
        }
        return success;
    }
    public override void changeHealth(HealthObject healthObject)
    {
        // When the change is a hurt and the good/evil config has "increaseDamage", the change is
        // adjusted by -realChange times the effect value before the base class applies it.
        if (healthObject.isHurt)
        {
            GoodEvilEffectConfig effectConfig = DictionaryConvert.objectValue<string, GoodEvilEffectConfig>(effectConfigs, "increaseDamage", null);
            if (effectConfig != null)
            {
                healthObject.changeReal(-healthObject.realChange * effectConfig.value);
            }
        }
        base.changeHealth(healthObject);
    }
    public override bool triggerBenumb()
    {
        // Owning book 12 replaces the base roll with a roll against the book's realValue.
        BookData bookData = heroBookData.getBookData(12);
        if (bookData != null)
        {
            return FloatConvert.toCCRandom01(1) <= bookData.realValue;
        }
        return base.triggerBenumb();
    }
    public override bool triggerKillImmediately()
    {
        // Owning book 23 replaces the base roll with a roll against the book's realValue.
        BookData bookData = heroBookData.getBookData(23);
        if (bookData != null)
        {
            return FloatConvert.toCCRandom01(1) <= bookData.realValue;
        }
        return base.triggerKillImmediately();
    }
    public override void clearEvents()
    {
        this.changeEnergyEvent = null;
        this.changeLevelEvent = null;
        this.weaponDefenseChangedEvent = null;
        this.changeComboEvent = null;
        this.killEnemyEvent = null;
        this.skillStatusChangedEvent = null;
        this.weaponAttackChangedEvent = null;
        this.weaponRemovedEvent = null;
        this.weaponAddedEvent = null;
        this.additionalAttackChangedEvent = null;
        this.additionAttackRateChangedEvent = null;
        this.changeBuffCountEvent = null;
        this.additionHealthRateChangedEvent = null;
        base.clearEvents();
    }
    /// <summary>
    /// 当前拥有的书本数
    /// </summary>
    public int currentBookCount
    {
        get
        {
            // Counts the book configs held by heroBookData.
            return heroBookData.bookConfigs.Count;
        }
    }
    public bool hasUpgradeAdsBook(BookConfig bookConfig)
    {
        // Books that cannot be upgraded through ads always return false, whatever the counters
        // say.
        if (!bookConfig.canViewAds)
        {
            return false;
        }
        BookConfigRoot bookConfigRoot = DataHandler<BookDataHandler>.Instance.configRoot;
        // Compares this run's watch count for the book's quality with the configured limit for
        // that quality.
        return bookAdsCounts[bookConfig.quality] < bookConfigRoot.adsCounts[bookConfig.quality];
    }
    public void watchAdsBook(BookConfig bookConfig)
    {
        // Adds one watch to the book's quality; the key must already exist.
        int index = bookAdsCounts[bookConfig.quality];
        bookAdsCounts[bookConfig.quality] = index + 1;
    }
    public bool hasRefreshAdsBook()
    {
        BookConfigRoot bookConfigRoot = DataHandler<BookDataHandler>.Instance.configRoot;
        // Uses slot 4 of both the counters and the configured limits.
        return bookAdsCounts[4] < bookConfigRoot.adsCounts[4];
    }
    public void watchRefreshAds()
    {
        int index = bookAdsCounts[4];
        bookAdsCounts[4] = index + 1;
    }
    public BookData addBook(BookConfig bookConfig, bool endlessStage, int chapterId, int addLevel = 1, bool loadSaveData = false)
    {
        // Max health is read before the book is added so that a health book can grow current
        // health by exactly the gain.
        double originMaxHealth = getMaxHealth();
        // The accessory multiplier for this book is passed in, so the stored BookData carries
        // accRate for later calculations.
        BookData bookData = heroBookData.addBook(bookConfig, endlessStage, chapterId, getBookAccRate(bookConfig.id), addLevel, loadSaveData);
        if (bookData.config.id == 1)
        {
            // Book 1 sets the "increaseHealth" rate from realValue alone, then applies the same
            // grow-or-clamp rule to current health as changeBaseHealth.
            healthObj.setBaseRate("increaseHealth", (bookData.realValue));
            double newMaxHealth = getMaxHealth();
            maxHealth = newMaxHealth;
            if (newMaxHealth > originMaxHealth)
            {
                health += newMaxHealth - originMaxHealth;
            }
            else
            {
                health = Mathd.Min(health, maxHealth);
            }
            triggerHealthEvent();
        }
        else if (bookData.config.id == 2)
        {
            // Books 2 and 17 write separate rate keys scaled by accRate, so one does not overwrite
            // the other.
            attackObj.setBaseRate("increaseAttack", bookData.realValue * bookData.accRate);
            attack = getMaxAttack();
        }
        else if (bookData.config.id == 17)
        {
            attackObj.setBaseRate("increaseLittleAttack", bookData.realValue * bookData.accRate);
            attack = getMaxAttack();
        }
        else if (bookData.config.id == 6)
        {
            // Books 6 and 18 register critical entries. addCriticalByBook matches on book id, so
            // upgrading the same book updates its entry instead of adding another.
            addCriticalByBook(bookData, 1);
        }
        else if (bookData.config.id == 9)
        {
            midas = true;
        }
        else if (bookData.config.id == 12)
        {
            benumbBook = true;
        }
        else if (bookData.config.id == 18)
        {
            addCriticalByBook(bookData, 1);
        }
        return bookData;
    }
    public void triggerCanUseSkill(bool canUseSkill, int skillCount)
    {
        // Enabling the skill also fills energy to config.skillEnergy; disabling leaves energy
        // unchanged.
        this.skill = canUseSkill;
        this.skillCount = skillCount;
        if (skill)
        {
            energy = config.skillEnergy;
        }
        if (skillStatusChangedEvent != null)
        {
            skillStatusChangedEvent(skill, this.skillCount);
        }
    }
    public void triggerSkill()
    {
        // Never drops below 0. For example, with one charge left the count becomes 0 and the skill
        // flag clears; at 0 it stays 0.
        this.skillCount = Mathf.Max(0, this.skillCount - 1);
        if (this.skillCount <= 0)
        {
            this.skill = false;
        }
        if (skillStatusChangedEvent != null)
        {
            skillStatusChangedEvent(this.skill, this.skillCount);
        }
    }
    public int getOriginLevel(BookConfig bookConfig)
    {
        // Returns 0 for a book the hero does not own.
        BookData bookData = heroBookData.getBookData(bookConfig.id);
        if (bookData != null)
        {
            return bookData.level;
        }
        else
        {
            return 0;
        }
    }
    public int getNewLevel(BookConfig bookConfig, int addLevel = 1)
    {
        // The level the book would reach, for example 2 for an owned level-1 book with the default
        // addLevel.
        return getOriginLevel(bookConfig) + addLevel;
    }
    public string getTitleString(BookConfig bookConfig)
    {
        ObjectConfig objectConfig = bookConfig.objectConfig;
        // The localized title is wrapped in a color tag only when an accessory targets this book.
        return string.Format(hasBookAccRate(bookConfig.id) ? "[color=#FE7B00]{0}[/color]" : "{0}", Common.LocalizedStringForKey(objectConfig.Title, true)); ;
    }
    /// <summary>
    /// 获取等级信息
    /// </summary>
    /// <param name="bookConfig"></param>
    /// <param name="addLevel"></param>
    /// <returns></returns>
    public string getLevelString(BookConfig bookConfig, int addLevel = 1, bool useContent = false)
    {
        string format = "{0}";
        if (hasBookAccRate(bookConfig.id))
        {
            format = "[color=#FE7B00]{0}[/color]";
        }
        double accRate = getBookAccRate(bookConfig.id);
        int originLevel = getOriginLevel(bookConfig);
        BookData bookData = heroBookData.getBookData(bookConfig.id);
        // newValue is the gain from the extra levels, and newRealValue adds it to the owned value
        // (0 when unowned). For example, an owned value of 0.2 plus a gain of 0.1 gives 0.3.
        double newValue = bookConfig.getLevelValue(originLevel, addLevel);
        ObjectConfig objectConfig = bookConfig.objectConfig;
        double originValue = (bookData == null ? 0 : bookData.realValue);
        double newRealValue = originValue + newValue;
        // An owned book shows upgradeTips and an unowned one shows Tips, or Content when
        // useContent is set.
        string tipString = Common.LocalizedStringForKey(originLevel > 0 ? objectConfig.upgradeTips : objectConfig.Tips, true);
        if (originLevel == 0 && useContent)
        {
            tipString = Common.LocalizedStringForKey(objectConfig.Content, true);
        }
        if (bookConfig.id == 1)
        {
            // Books 1, 19 and 20 recompute getBaseHealth here, while branches below read the
            // cached baseHealth and baseAttack from the last getMax call.
            return string.Format(tipString, (Mathd.Floor(newValue * getBaseHealth())).toMPLString());
        }
        if (bookConfig.id == 2 || bookConfig.id == 17)
        {
            // Shows only the added amount. For example, accRate 1.2, newValue 0.1 and a base
            // attack of 500 give Floor(60) = 60.
            return string.Format(tipString, string.Format(format, (Mathd.Floor(accRate * newValue * getBaseAttack()).toMPLString())));
        }
        if (bookConfig.id == 3 || bookConfig.id == 5 || bookConfig.id == 10)
        {
            return string.Format(tipString, Mathd.Floor(bookConfig.getFirstLevelValue()));
        }
        if (bookConfig.id == 19 || bookConfig.id == 20)
        {
            return string.Format(tipString, bookConfig.cooldown, (Mathd.Floor(newValue * getBaseHealth())).toMPLString());
        }
        if (bookConfig.id == 4)
        {
            // Book 4 shows the full value after the upgrade, Floor(newRealValue * baseHealth), not
            // just the gain.
            return string.Format(tipString, (Mathd.Floor(newRealValue * baseHealth)).toMPLString());
        }
        if (bookConfig.id == 14)
        {
            return string.Format(tipString, bookConfig.effectTime, string.Format(format, (Mathd.Floor(accRate * newRealValue * baseAttack + bookConfig.baseExtra)).toMPLString()));
        }
        if (bookConfig.id == 9)
        {
            // Book 9's value is shown as a whole percent, so 0.3 becomes 30.
            return string.Format(tipString, Mathd.Floor((newRealValue * 100)));
        }
        if (bookConfig.id == 13 || bookConfig.id == 21 || bookConfig.id == 22)
        {
            return string.Format(tipString, string.Format(format, (Mathd.Floor(accRate * newRealValue * baseAttack)).toMPLString()));
        }
        if (bookConfig.id == 23)
        {
            return string.Format(tipString, Mathd.Floor(newValue * 100));
        }

        if (bookConfig.id == 6)
        {
            return string.Format(tipString, Mathd.Floor(newValue * 100), string.Format(format, (Mathd.Floor(accRate * bookConfig.attackRate * baseAttack).toMPLString())));
        }
        if (bookConfig.id == 18)
        {
            return string.Format(tipString, string.Format(format, (Mathd.Floor(accRate * bookConfig.attackRate * baseAttack).toMPLString())));
        }
        if (bookConfig.id == 7)
        {
            return string.Format(tipString, Mathd.Floor(newRealValue));
        }
        if (bookConfig.id == 8)
        {
            return string.Format(tipString, (newRealValue.ToString("#.0")));
        }
        if (bookConfig.id == 11 || bookConfig.id == 24)
        {
            return string.Format(tipString, (Mathd.Floor(newRealValue * baseHealth)).toMPLString(), Mathf.RoundToInt(bookConfig.interval));
        }
        if (bookConfig.id == 25 || bookConfig.id == 35)
        {
            return string.Format(tipString, Mathd.Floor(bookConfig.healthRate * 100));
        }
        if (bookConfig.id == 26)
        {
            return string.Format(tipString, string.Format(format, (Mathd.Floor(accRate * bookConfig.maxValue * baseAttack)).toMPLString()));
        }
        if (bookConfig.id == 27)
        {
            return string.Format(tipString, newRealValue, Mathf.FloorToInt(bookConfig.cooldown));
        }
        if (bookConfig.id == 28 || bookConfig.id == 29)
        {
            // Books 28 and 29 scale by current attack rather than baseAttack, so bonuses already
            // applied to attack show up in the number.
            return string.Format(tipString, bookConfig.cooldown, string.Format(format, (Mathd.Floor(accRate * newRealValue * attack)).toMPLString()));
        }
        if (bookConfig.id == 30)
        {
            return string.Format(tipString, (Mathd.Floor(bookConfig.getFirstLevelValue() * baseHealth)).toMPLString(), string.Format(format, (Mathd.Floor(accRate * bookConfig.attackRate * baseAttack)).toMPLString()));
        }
        if (bookConfig.id == 33)
        {
            return string.Format(tipString, (Mathd.Floor(bookConfig.getFirstLevelValue() * baseHealth)).toMPLString(), (Mathd.Floor(bookConfig.attackRate * baseAttack)).toMPLString(), string.Format(format, Mathf.FloorToInt((float)accRate * bookConfig.dodge * 100)));
        }
        if (bookConfig.id == 31)
        {
            return string.Format(tipString, string.Format(format, (Mathd.Floor(accRate * newRealValue * baseAttack)).toMPLString()));
        }
        if (bookConfig.id == 32)
        {
            return string.Format(tipString, bookConfig.effectTime, string.Format(format, (Mathd.Floor(accRate * newRealValue * baseAttack)).toMPLString()));
        }
        if (bookConfig.id > 1000)
        {
            getComboLevelString(bookConfig, addLevel, useContent);
            // For ids above 1000 the combo helper's result is discarded and the raw template is
            // returned.
            return tipString;
        }
        return tipString;
    }
    /// <summary>
    /// Describes the book as currently owned, using its stored realValue instead of a level
    /// preview.
    /// </summary>
    public string getCurrentLevelString(BookConfig bookConfig)
    {
        string format = "{0}";
        if (hasBookAccRate(bookConfig.id))
        {
            format = "[color=#FE7B00]{0}[/color]";
        }
        double accRate = getBookAccRate(bookConfig.id);
        int originLevel = getOriginLevel(bookConfig);
        BookData bookData = heroBookData.getBookData(bookConfig.id);
        ObjectConfig objectConfig = bookConfig.objectConfig;
        // bookData is used without a null check, so callers must only pass books the hero owns.
        double originValue = bookData.realValue;
        // Levels 0 and 1 use Desc, and higher levels use upgradeDesc.
        string currentDesc = Common.LocalizedStringForKey(originLevel > 1 ? objectConfig.upgradeDesc : objectConfig.Desc, true);
        if (bookConfig.id == 1)
        {
            return string.Format(currentDesc, (Mathd.Floor(originValue * getBaseHealth())).toMPLString());
        }
        if (bookConfig.id == 2 || bookConfig.id == 17)
        {
            return string.Format(currentDesc, string.Format(format, (Mathd.Floor(accRate * originValue * getBaseAttack())).toMPLString()));
        }
        if (bookConfig.id == 3 || bookConfig.id == 10)
        {
            return string.Format(currentDesc, Mathd.Floor(bookConfig.getFirstLevelValue()));
        }
        if (bookConfig.id == 5)
        {
            return string.Format(currentDesc, Mathd.Floor(bookConfig.getFirstLevelValue()), (Mathd.Floor(bookConfig.shoot.attackRate * attack)).toMPLString());
        }
        if (bookConfig.id == 19 || bookConfig.id == 20)
        {
            return string.Format(currentDesc, bookConfig.cooldown, (Mathd.Floor(originValue * getBaseHealth())).toMPLString());
        }
        if (bookConfig.id == 4)
        {
            return string.Format(currentDesc, (Mathd.Floor(originValue * baseHealth)).toMPLString());
        }
        if (bookConfig.id == 14)
        {
            return string.Format(currentDesc, bookConfig.effectTime, string.Format(format, (Mathd.Floor(accRate * originValue * baseAttack + bookConfig.baseExtra).toMPLString())));
        }
        if (bookConfig.id == 9)
        {
            return string.Format(currentDesc, Mathd.Floor((originValue * 100)));
        }
        if (bookConfig.id == 13 || bookConfig.id == 21 || bookConfig.id == 22)
        {
            return string.Format(currentDesc, string.Format(format, (Mathd.Floor(accRate * originValue * baseAttack)).toMPLString()));
        }
        if (bookConfig.id == 23)
        {
            return string.Format(currentDesc, Mathd.Floor(originValue * 100));
        }

        if (bookConfig.id == 6)
        {
            if (originLevel > 1)
            {
                return string.Format(currentDesc, 75, string.Format(format, (Mathd.Floor(accRate * bookConfig.attackRate * baseAttack)).toMPLString()));
            }
            return string.Format(currentDesc, Mathd.Floor(bookConfig.getFirstLevelValue() * 100), string.Format(format, (Mathd.Floor(accRate * bookConfig.attackRate * baseAttack)).toMPLString()));
        }
        if (bookConfig.id == 18)
        {
            return string.Format(currentDesc, string.Format(format, (Mathd.Floor(accRate * bookConfig.attackRate * baseAttack)).toMPLString()));
        }
        if (bookConfig.id == 7)
        {
            return string.Format(currentDesc, Mathd.Floor(originValue));
        }
        if (bookConfig.id == 8)
        {
            return string.Format(currentDesc, (originValue.ToString("#.0")));
        }
        if (bookConfig.id == 11 || bookConfig.id == 24)
        {
            return string.Format(currentDesc, (Mathd.Floor(originValue * baseHealth)).toMPLString(), Mathf.RoundToInt(bookConfig.interval));
        }
        if (bookConfig.id == 25 || bookConfig.id == 35)
        {
            return string.Format(currentDesc, Mathd.Floor(bookConfig.healthRate * 100));
        }
        if (bookConfig.id == 26)
        {
            return string.Format(currentDesc, string.Format(format, (Mathd.Floor(accRate * bookConfig.maxValue * baseAttack)).toMPLString()));
        }
        if (bookConfig.id == 27)
        {
            return string.Format(currentDesc, originValue, (Mathd.Floor(bookConfig.attackRate * attack)).toMPLString(), Mathf.FloorToInt(bookConfig.cooldown));
        }
        if (bookConfig.id == 28 || bookConfig.id == 29)
        {
            return string.Format(currentDesc, bookConfig.cooldown, string.Format(format, (Mathd.Floor(accRate * originValue * attack)).toMPLString()));
        }
        if (bookConfig.id == 30)
        {
            return string.Format(currentDesc, (Mathd.Floor(bookConfig.getFirstLevelValue() * baseHealth)).toMPLString(), string.Format(format, (Mathd.Floor(accRate * bookConfig.attackRate * baseAttack)).toMPLString()));
        }
        if (bookConfig.id == 33)
        {
            return string.Format(currentDesc, (Mathd.Floor(bookConfig.getFirstLevelValue() * baseHealth)).toMPLString(), (Mathd.Floor(bookConfig.attackRate * baseAttack)).toMPLString(), string.Format(format, Mathf.FloorToInt((float)accRate * bookConfig.dodge * 100)));
        }
        if (bookConfig.id == 31)
        {
            return string.Format(currentDesc, string.Format(format, (Mathd.Floor(accRate * originValue * baseAttack)).toMPLString()));
        }
        if (bookConfig.id == 32)
        {
            return string.Format(currentDesc, bookConfig.effectTime, string.Format(format, (Mathd.Floor(accRate * originValue * baseAttack)).toMPLString()));
        }
        if (bookConfig.id == 16)
        {
            // Book 16 needs at least three chargeRate entries, each multiplied by current attack.
            return string.Format(currentDesc, (Mathd.Floor(bookConfig.chargeRate[0] * attack)).toMPLString(), (Mathd.Floor(bookConfig.chargeRate[1] * attack)).toMPLString(), (Mathd.Floor(bookConfig.chargeRate[2] * attack)).toMPLString());
        }
        if (bookConfig.id > 1000)
        {
            getCurrentComboLevelString(bookConfig);
            return currentDesc;
        }
        return currentDesc;
    }
    /// <summary>
    /// A null dictionary starts a fresh run; anything else is treated as a save from saveData.
    /// </summary>
    public void loadData(Dictionary<string, object> data, bool endless = false)
    {
        if (data == null)
        {
            reloadDataByCreate(endless);
        }
        else
        {
            reloadDataByData(data, endless);
        }
    }
    private void reloadDataByCreate(bool endless = false)
    {
        // A fresh cache lets saveData work later. Book and weapon data are initialized empty
        // before reset because resetBase reads weapon skill data.
        cacheData = new Dictionary<string, object>();
        heroBookData.initialize(null);
        heroWeaponData.initialize(null);
        reset(endless);
        // Combos are seeded from education data after reset.
        reloadComboByCreate();
    }
    private void reloadDataByData(Dictionary<string, object> data, bool endless = false)
    {
        cacheData = data;
        // Books and weapons are restored before resetBase so the rebuilt equipment receives its
        // saved skill data.
        heroBookData.initialize(DictionaryConvert.dictionaryValue<string, object>(cacheData, "book"));
        heroWeaponData.initialize(DictionaryConvert.dictionaryValue<string, object>(cacheData, "weapon"));
        // Only resetBase runs, not reset, so level, counters and skill state come from the save.
        // The second argument is passed on to each rebuilt WeaponUIData.
        resetBase(endless, true);
        reloadComboByData(cacheData);
        level = DictionaryConvert.intValue<string, object>(cacheData, "level", 1);
        exp = DictionaryConvert.intValue<string, object>(cacheData, "exp", 0);
        // Loading counts as the start of a wave, so revive will return to the loaded level and
        // exp.
        originLevel = level;
        originExp = exp;
        comboCount = DictionaryConvert.intValue<string, object>(cacheData, "comboCount", 0);
        Dictionary<string, object> bookAdsCounts = DictionaryConvert.dictionaryValue<string, object>(cacheData, "bookAdsCounts");
        if (bookAdsCounts != null)
        {
            foreach (KeyValuePair<string, object> pair in bookAdsCounts)
            {
                // Saved keys are converted to int, with 0 as the fallback for an unreadable key or
                // value.
                this.bookAdsCounts[ObjectConvert.toInt(pair.Key, 0)] = ObjectConvert.toInt(pair.Value, 0);
            }
        }
        else
        {
            resetBookAdsCount();
        }
        midas = DictionaryConvert.boolValue<string, object>(cacheData, "midas", false);
        benumbBook = DictionaryConvert.boolValue<string, object>(cacheData, "benumbBook", false);
        vampireAttackCount = DictionaryConvert.intValue<string, object>(cacheData, "vampireAttackCount", 0);
        totalEnemyHealth = DictionaryConvert.doubleValue<string, object>(cacheData, "totalEnemyHealth", 0);
        if (changeLevelEvent != null)
        {
            changeLevelEvent(level, exp, true);
        }
        bool canUseSkill = DictionaryConvert.boolValue<string, object>(cacheData, "skill", false);
        int skillCount = DictionaryConvert.intValue<string, object>(cacheData, "skillCount", 0);
        triggerCanUseSkill(canUseSkill, skillCount);
        double additionAttackRate = DictionaryConvert.doubleValue<string, object>(cacheData, "additionAttackRate", 0);
        // The saved rates are added under additionKey onto property objects that resetBase has
        // just cleared, restoring the saved bonus rather than doubling it.
        changeAdditionalAttackRate(additionAttackRate, false, true, additionKey);
        double additionHealthRate = DictionaryConvert.doubleValue<string, object>(cacheData, "additionHealthRate", 0);
        changeAdditionalHealthRate(additionHealthRate, false, true, additionKey);
        // Health is read after the rate bonuses have settled maxHealth, and defaults to full
        // health when the save has no entry.
        reloadHealthByData();
        invincibleDefenseCount = DictionaryConvert.intValue<string, object>(cacheData, "invincibleDefenseCount", 0);
        triggerVampireCount = DictionaryConvert.intValue<string, object>(cacheData, "triggerVampireCount", 0);
        triggerCriticalCount = DictionaryConvert.intValue<string, object>(cacheData, "triggerCriticalCount", 0);
        triggerDodgeCount = DictionaryConvert.intValue<string, object>(cacheData, "triggerDodgeCount", 0);
        triggerKillImmediatelyCount = DictionaryConvert.intValue<string, object>(cacheData, "triggerKillImmediatelyCount", 0);
        midasGoldCount = DictionaryConvert.doubleValue<string, object>(cacheData, "midasGoldCount", 0);
        triggerHurtCount = DictionaryConvert.intValue<string, object>(cacheData, "triggerHurtCount", 0);

    }
    public void reloadHealthByData()
    {
        // Falls back to the current maxHealth when the cache has no "health" entry.
        health = DictionaryConvert.doubleValue<string, object>(cacheData, "health", maxHealth);
        triggerHealthEvent();
    }
    public Dictionary<string, object> saveData()
    {
        // Writes every field into the existing cacheData and returns that same dictionary, so the
        // caller holds a live reference that later calls keep updating.
        cacheData["combo"] = heroComboData.toCacheData();
        cacheData["book"] = heroBookData.toCacheData();
        cacheData["weapon"] = heroWeaponData.toCacheData();
        cacheData["level"] = level;
        cacheData["exp"] = exp;
        cacheData["comboCount"] = comboCount;
        // The live counter dictionary is stored, not a snapshot.
        cacheData["bookAdsCounts"] = bookAdsCounts;
        cacheData["midas"] = midas;
        cacheData["benumbBook"] = benumbBook;
        cacheData["vampireAttackCount"] = vampireAttackCount;
        cacheData["totalEnemyHealth"] = totalEnemyHealth;
        cacheData["health"] = health;
        cacheData["skill"] = skill;
        cacheData["skillCount"] = skillCount;
        // Only the additionKey rate entries are saved. Rates under other keys, such as books' keys
        // or "base", are rebuilt from books, equipment and education on load.
        cacheData["additionAttackRate"] = attackObj.getBaseRate(additionKey);
        cacheData["additionHealthRate"] = healthObj.getBaseRate(additionKey);
        cacheData["invincibleDefenseCount"] = invincibleDefenseCount;
        cacheData["triggerVampireCount"] = triggerVampireCount;
        cacheData["triggerCriticalCount"] = triggerCriticalCount;
        cacheData["triggerKillImmediatelyCount"] = triggerKillImmediatelyCount;
        cacheData["triggerDodgeCount"] = triggerDodgeCount;
        cacheData["midasGoldCount"] = midasGoldCount;
        cacheData["triggerHurtCount"] = triggerHurtCount;
        return cacheData;
    }
    /// <summary>
    /// 新用户默认所有系统开放，所有连击已经解锁
    /// </summary>
    public void reloadComboByCreate()
    {
        // Every combo whose education status is at least 1 becomes a state, and reloadCombo then
        // builds the combo entries.
        heroComboData.initialize(null);
        foreach (ComboData comboData in educationData.comboDataRoot.comboDataList)
        {
            if (comboData.status < 1)
            {
                continue;
            }
            heroComboData.addState(comboData.id);
        }
        reloadCombo();
    }
    /// <summary>
    /// 当玩家已经存在时
    /// 重新加载相关连击列表
    /// </summary>
    /// <param name="parameters"></param>
    public void reloadComboByData(Dictionary<string, object> parameters)
    {
        // Restores the saved combo states from the "combo" entry before building combo entries
        // from them.
        heroComboData.initialize(DictionaryConvert.dictionaryValue<string, object>(parameters, "combo"));
        reloadCombo();
    }
    private void reloadCombo()
    {
        // States whose id is missing from the education combo table are skipped.
        foreach (HeroBookStateData state in heroComboData.stateDatas.ToArray)
        {
            ComboData comboData = null;
            if (!educationData.comboDataRoot.comboDatas.TryGetValue(state.id, out comboData))
            {
                continue;
            }
            heroComboData.addCombo(comboData, state);
        }
        heroComboData.comboDatas.Sort(
            delegate (ComboBookData x, ComboBookData y)
            {
                // Sorts by how many books a combo requires, largest first. For example, combos
                // needing 2, 4 and 3 books end up ordered 4, 3, 2.
                return (x.comboConfig.bookCons.Count.CompareTo(y.comboConfig.bookCons.Count)) * -1;
            }
            );
    }
    /// <summary>
    /// Both combo text helpers always return an empty string.
    /// </summary>
    public string getComboLevelString(BookConfig bookConfig, int addLevel = 1, bool useContent = false)
    {
        return string.Empty;
    }
    public string getCurrentComboLevelString(BookConfig bookConfig)
    {
        return string.Empty;
    }
    public CriticalAttackData addCriticalByBook(BookData bookData, int priority = 1)
    {
        CriticalAttackData criticalData = criticalDatas.Find(
            delegate (CriticalAttackData x)
            {
                // Matches on book config id, not object identity, so a new BookData for the same
                // book updates the existing entry.
                return x.bookData != null && x.bookData.config.id == bookData.config.id;
            });
        if (criticalData == null)
        {
            criticalData = new CriticalAttackData();
            criticalDatas.Add(criticalData);
        }
        criticalData.reloadWithBook(bookData, priority);
        // The list is re-sorted after every add so entries stay ordered by priority.
        sortCriticalDatas();
        return criticalData;
    }
    public void removeCriticalByBook(BookData bookData)
    {
        criticalDatas.RemoveAll(
            delegate (CriticalAttackData x)
            {
                return x.bookData == bookData;
            });
    }
    public void addCriticalByBuff(BuffData buffData)
    {
        // Buffs that are over, or whose criticalAttack is 0 or less, are ignored.
        if (buffData.over || buffData.config.criticalAttack <= 0)
        {
            return;
        }
        CriticalAttackData criticalData = criticalDatas.Find(
            delegate (CriticalAttackData x)
            {
                // Buff entries match by reference, so the same buff updates its entry instead of
                // adding a second one.
                return x.buffData == buffData;
            });
        if (criticalData == null)
        {
            criticalData = new CriticalAttackData();
            criticalDatas.Add(criticalData);
        }
        criticalData.reloadWithBuff(buffData);
        sortCriticalDatas();
    }
    public void removeCriticalByBuff(BuffData buffData)
    {
        criticalDatas.RemoveAll(
            delegate (CriticalAttackData x)
            {
                return x.buffData == buffData;
            });
    }
    public void addCriticalByWeapon(WeaponUIData weaponData, WeaponInstanceSkillData skillData)
    {
        // Only skill type 1 on an active weapon with instance data registers; skillData is read
        // only after the weapon checks pass.
        if (weaponData == null || weaponData.over || weaponData.instanceData == null || skillData.skillType != 1)
        {
            return;
        }
        CriticalAttackData criticalData = criticalDatas.Find(
            delegate (CriticalAttackData x)
            {
                return x.weaponData == weaponData && x.skillData == skillData;
            });
        if (criticalData == null)
        {
            criticalData = new CriticalAttackData();
            criticalDatas.Add(criticalData);
        }
        criticalData.reloadWithWeapon(weaponData, skillData);
        sortCriticalDatas();
    }
    public void removeCriticalByWeapon(WeaponUIData weaponData, WeaponInstanceSkillData skillData)
    {
        if (weaponData == null)
        {
            return;
        }
        // Removes only entries matching both the weapon and the skill.
        criticalDatas.RemoveAll(
            delegate (CriticalAttackData x)
            {
                return x.weaponData == weaponData && x.skillData == skillData;
            });
    }
    private void sortCriticalDatas()
    {
        criticalDatas.Sort(
            delegate (CriticalAttackData x, CriticalAttackData y)
            {
                // Ascending priority, so the lowest priority value comes first. List.Sort is not
                // stable, so entries with equal priority may change relative order.
                return x.priority.CompareTo(y.priority);
            });
    }
    /// <summary>
    /// 使用闪避技能
    /// </summary>
    /// <param name="bookData"></param>
    /// <returns></returns>
    public DodgeData addDodgeByBook(BookData bookData)
    {
        DodgeData dodgeData = dodgeDatas.Find(
            delegate (DodgeData x)
            {
                return x.bookData != null && x.bookData.config.id == bookData.config.id;
            });
        if (dodgeData == null)
        {
            dodgeData = new DodgeData();
            dodgeDatas.Add(dodgeData);
        }
        // The dodge chance is scaled by the book's accessory rate. For example, dodge 0.1 and
        // accRate 1.2 give 0.12.
        float rate = bookData.config.dodge * (float)bookData.accRate;
        dodgeData.reloadWithBook(bookData, rate);
        return dodgeData;
    }
    /// <summary>
    /// 移除闪避技能
    /// </summary>
    /// <param name="bookData"></param>
    public void removeDodgeByBook(BookData bookData)
    {
        if (bookData == null)
        {
            return;
        }
        // Removes by BookData reference, unlike addDodgeByBook, which matches by book config id.
        dodgeDatas.RemoveAll(
            delegate (DodgeData x)
            {
                return x.bookData == bookData;
            });
    }
    public DodgeData addDodgeByWeapon(WeaponUIData weaponData, WeaponInstanceSkillData skillData)
    {
        // Only skill type 8 on an active weapon with instance data registers; otherwise it returns
        // null, so callers must check the result.
        if (weaponData == null || weaponData.over || weaponData.instanceData == null || skillData.skillType != 8)
        {
            return null;
        }
        DodgeData dodgeData = dodgeDatas.Find(
            delegate (DodgeData x)
            {
                return x.weaponData == weaponData && x.skillData == skillData;
            });
        if (dodgeData == null)
        {
            dodgeData = new DodgeData();
            dodgeDatas.Add(dodgeData);
        }
        dodgeData.reloadWithWeapon(weaponData, skillData);
        return dodgeData;
    }
    public void removeDodgeByWeapon(WeaponUIData weaponData, WeaponInstanceSkillData skillData)
    {
        if (weaponData == null)
        {
            return;
        }
        // Removes every dodge entry tied to this weapon, whatever its skill.
        dodgeDatas.RemoveAll(
            delegate (DodgeData x)
            {
                return x.weaponData == weaponData;
            });
    }
    #region 执行action
    public override void triggerStatCritical()
    {
        base.triggerStatCritical();
        // Each stat hook calls the base counter first, then reports one unit to education's battle
        // task under its key; the kill-by-book task also passes book id 23.
        educationData.updateBattleTask("critial", 1, 0);
    }
    public override void triggerStatKillImmediately()
    {
        base.triggerStatKillImmediately();
        educationData.updateBattleTask("killEnemyByBook", 1, 23);
    }
    public void triggerStatVampire()
    {
        triggerVampireCount += 1;
        educationData.updateBattleTask("vampire", 1, 0);
    }
    public override void triggerStatDodge()
    {
        base.triggerStatDodge();
        educationData.updateBattleTask("dodge", 1, 0);
    }
    public override void triggerStatInvincibleDefense()
    {
        base.triggerStatInvincibleDefense();
        // Invincible defense plays a sound instead of updating a battle task.
        GameSoundManager.playSFX(CommonDefine.JinzhongzhaobeidaSFX, 1f);
    }
    public void triggerStatHurtCount()
    {
        triggerHurtCount += 1;
    }
    #endregion
    #region 武器使用相关
    private WeaponUIData getOriginWeaponData(int equipType)
    {
        // Returns the first parked weapon of the type, or null when none is parked.
        return originEquipDatas.Find(
            delegate (WeaponUIData x)
            {
                return x.config.equipType == equipType;
            });
    }
    private WeaponUIData getWeaponData(int equipType)
    {
        return equipDatas.Find(
            delegate (WeaponUIData x)
            {
                return x.config.equipType == equipType;
            });
    }
    public void reloadDefaultWeapon()
    {
        // Only a type-0 weapon with instance data counts as the main weapon; otherwise the default
        // weapon is used.
        WeaponUIData weaponData = equipDatas.Find(
            delegate (WeaponUIData x)
            {
                return x.instanceData != null && x.config.equipType == 0;
            });
        if (weaponData == null)
        {
            weaponData = defaultWeaponData;
        }
        this.weaponData = weaponData;
    }
    public WeaponUIData reloadWeapon(WeaponInstanceData weaponInstanceData, bool tryToUse = false)
    {
        WeaponUIData lastWeaponData = getWeaponData(weaponInstanceData.config.equipType);
        // When a trial weapon replaces a non-trial one, the current weapon is parked, replacing
        // any parked weapon of that type, so checkAniChanged can restore it. A trial replacing a
        // trial parks nothing, keeping the earlier original.
        if (lastWeaponData != null && !lastWeaponData.tryToUse && tryToUse)
        {
            originEquipDatas.RemoveAll(
                delegate (WeaponUIData x)
                {
                    return x.config.equipType == weaponInstanceData.config.equipType;
                });
            originEquipDatas.Add(lastWeaponData);
        }
        // The new weapon is built with this type's saved skill data and then swapped in, which
        // recomputes stats and raises the weapon events.
        WeaponUIData weaponUIData = new WeaponUIData(weaponInstanceData, heroWeaponData.getSkillData(weaponInstanceData.config.equipType), tryToUse, false);
        reloadWeaponData(weaponInstanceData.config.equipType, weaponUIData);
        return weaponUIData;
    }
    public bool checkAniChanged()
    {
        // Finished trial weapons are collected first because reloadWeaponData changes equipDatas,
        // and changing a list while a foreach runs over it throws.
        checkEquipDatas.Clear();
        for (int i = 0; i < equipDatas.Count; i++)
        {
            WeaponUIData equipData = equipDatas[i];
            if (equipData.over && equipData.tryToUse)
            {
                checkEquipDatas.Add(equipData);
            }
        }
        bool changeAni = false;
        foreach (WeaponUIData checkData in checkEquipDatas)
        {
            WeaponUIData originWeaponData = getOriginWeaponData(checkData.config.equipType);
            // If nothing was parked, originWeaponData is null and reloadWeaponData only removes
            // the trial weapon, leaving the slot empty.
            reloadWeaponData(checkData.config.equipType, originWeaponData);
            originEquipDatas.RemoveAll(
                delegate (WeaponUIData x)
                {
                    return x.config.equipType == checkData.config.equipType;
                });
            // The return value is true when any restored slot's trial weapon had an animation
            // name, telling the caller to reload the hero's animation.
            if (checkData.config.aniName != null)
            {
                changeAni = true;
            }
        }
        return changeAni;
    }
    private void reloadWeaponData(int equipType, WeaponUIData uiData)
    {
        // Max health is read before the swap so the grow-or-clamp rule from changeBaseHealth can
        // run once it is done.
        double originMaxHealth = getMaxHealth();
        WeaponUIData lastWeaponData = getWeaponData(equipType);
        if (lastWeaponData != null)
        {
            equipDatas.Remove(lastWeaponData);
        }
        if (uiData != null)
        {
            equipDatas.Add(uiData);
        }
        double newMaxHealth = getMaxHealth();
        maxHealth = newMaxHealth;
        if (newMaxHealth > originMaxHealth)
        {
            health += newMaxHealth - originMaxHealth;
        }
        else
        {
            health = Mathd.Min(health, maxHealth);
        }
        triggerHealthEvent();
        // Attack and defense are recomputed and the main weapon refreshed before the events fire,
        // so subscribers see the new state; removal is reported before addition.
        attack = getMaxAttack();
        defense = getMaxDefense();
        reloadDefaultWeapon();
        if (lastWeaponData != null && weaponRemovedEvent != null)
        {
            weaponRemovedEvent(lastWeaponData);
        }
        if (uiData != null && weaponAddedEvent != null)
        {
            weaponAddedEvent(uiData);
        }
    }
    #endregion
}
