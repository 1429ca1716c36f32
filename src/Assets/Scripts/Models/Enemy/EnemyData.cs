/*
 * Holds the runtime combat state of one enemy. Config health, attack and defense are scaled by the
 * chapter stage's rates. It also tracks a shield, a dodge counter and an index into the config's
 * cooldown list. While a shield type is set, hurts are routed into the shield instead of health;
 * once the shield reaches zero, the type becomes None and later changes go to health through the
 * base class. Attack is recomputed through a multiplier object keyed by string, so rate modifiers
 * can be set per key.
 */
using UnityEngine;

public class EnemyData : HealthData
{
    public EnemyConfig config { get; private set; }
    public ChapterStageConfig chapterStageConfig { get; private set; }
    public WaveData waveData { get; private set; }

    public float scale { get; private set; }
    public int cooldownIndex { get; private set; }
    public double shield { get; private set; }
    public double maxShield { get; private set; }
    public EnemyShieldType shieldType { get; private set; }
    public int dodgeCount { get; private set; }
    public bool ingoreFrontEnemy
    {
        get
        {
            // True for shooting enemies, and for config character 16 in any attack mode.
            return this.attackMode == EnemyAttackMode.Shoot || this.config.character == 16;
        }
    }

    public int attackMode { get; private set; }
    public float range { get { return this.config.range; } }
    public float attackRange { get { return this.config.attackRange; } }
    public float moveGap { get { return this.config.moveGap; } }
    public float cooldown
    {
        get
        {
            // Clamps the index to the last entry, so once the index passes the end the final
            // cooldown repeats; for example, three cooldowns and index 5 read entry 2. The list
            // must hold at least one entry.
            int index = Mathf.Min(this.cooldownIndex, this.config.cooldowns.Count - 1);
            return this.config.cooldowns[index];
        }
    }
    public MultiplyObjectByDouble attackObj { get; private set; }
    public override bool benumb { get { return false; } }
    public override double reduceDamage { get { return 0; } }

    public event OnHealthChanged changeShieldEvent;
    public event OnCustomAction changeShieldTypeEvent;

    public EnemyData(EnemyConfig config, ChapterStageConfig chapterStageConfig, WaveData waveData, float scale)
    {
        this.config = config;
        this.chapterStageConfig = chapterStageConfig;
        this.waveData = waveData;
        this.scale = scale;

        this.baseHealth = this.config.health * this.chapterStageConfig.healthRate;
        this.maxHealth = this.baseHealth;
        this.health = this.maxHealth;

        this.baseAttack = this.config.attack * this.chapterStageConfig.attackRate;
        this.attackObj = new MultiplyObjectByDouble(this.baseAttack, 6);
        this.attack = this.attackObj.result;

        this.defense = this.config.defense * this.chapterStageConfig.defenseRate;

        this.shieldType = this.config.shieldConfig == null ? EnemyShieldType.None : this.config.shieldConfig.type;
        this.shield = 0;
        if(this.shieldType == EnemyShieldType.Health)
        {
            // Health shields scale with the stage health rate, while Count shields use the raw
            // config value, so a count of 3 stays 3 on every stage.
            this.shield = this.config.shieldConfig.shield * this.chapterStageConfig.healthRate;
        }
        else if (this.shieldType == EnemyShieldType.Count)
        {
            this.shield = this.config.shieldConfig.shield;
        }
        this.maxShield = this.shield;
        this.attackMode = this.config.attackMode;
    }

    public void addCooldownIndex()
    {
        this.cooldownIndex += 1;
    }

    public override void changeHealth(HealthObject healthObject)
    {
        if(this.shieldType == EnemyShieldType.None)
        {
            base.changeHealth(healthObject);
        }
        else
        {
            // While any shield type is set, health is never changed here: changes that are not
            // hurts are ignored, and damage beyond the shield is not carried over to health in
            // this call.
            if(healthObject.isHurt)
            {
                double addShield = Mathd.Min(healthObject.realChange, this.shield);
                this.shield += addShield;
                this.changeShieldEvent?.Invoke(this.shield);
                if(Mathd.isZero(this.shield))
                {
                    // Switching to None fires changeShieldTypeEvent, and every later call falls
                    // through to base.changeHealth.
                    this.changeShieldType(EnemyShieldType.None);
                }
            }
        }
    }

    public void changeShieldType(EnemyShieldType shieldType)
    {
        this.shieldType = shieldType;
        this.changeShieldTypeEvent?.Invoke();
    }

    //dodge
    public bool checkCanDodge()
    {
        return this.config.dodgeConfig != null && this.dodgeCount < this.config.dodgeConfig.count;
    }

    public void triggerDodge()
    {
        this.dodgeCount += 1;
        // A dodge restarts the cooldown sequence from its first entry.
        this.cooldownIndex = 0;
        this.attackMode = EnemyAttackMode.Shoot;
        this.config.reloadByAttackMode(attackMode);
    }

    //attack change
    public void changeAttackRate(string key, double rate)
    {
        this.attackObj.set(key, rate, false);
        // attack is refreshed right after set, so it always matches the multiplier object's
        // current result.
        this.attack = this.attackObj.result;
    }
}
