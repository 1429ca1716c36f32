/*
 * Parses an enemy's stats and behaviour from a config dictionary into EnemyConfig plus one
 * optional sub-config per behaviour. EnemyConfig.initialize reads the flat stats. Then, for each
 * SubClassParameters key present in the data, it gets an object by class name through DataUtils,
 * initializes it from the nested dictionary and exposes it through a typed property. It then picks
 * an attack mode from whichever of melee, shoot, escape or skill is present and copies that
 * sub-config's range, attackRange and moveGap onto itself. Every initialize override here calls
 * its base first, then reads its own keys.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dodge behaviour: how many dodges and how far, read from count and distance.
/// </summary>
public class EnemyDodgeConfig : NSObject
{
    /// <summary>
    /// 闪避次数
    /// </summary>
    public int count
    {
        get;
        private set;
    }

    /// <summary>
    /// 闪避距离
    /// </summary>
    public float distance
    {
        get;
        private set;
    }


    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        this.count = DictionaryConvert.intValue(parameters, "count");
        this.distance = DictionaryConvert.floatValue(parameters, "distance");
    }
}

/// <summary>
/// Melee behaviour: approach distances, dash values, warning time, attack count and an attack name,
/// all read from one nested dictionary.
/// </summary>
public class EnemyMeleeConfig : NSObject
{
    public float range
    {
        get;
        private set;
    }

    public float attackRange
    {
        get;
        private set;
    }

    public float moveGap
    {
        get;
        private set;
    }

    public float dash
    {
        get;
        private set;
    }

    public float dashSpeed
    {
        get;
        private set;
    }
    public float dashTime
    {
        get;
        private set;
    }

    public float warningTime
    {
        get;
        private set;
    }

    public int count
    {
        get;
        private set;
    }

    public float moveDistance
    {
        get;
        private set;
    }

    public string atkName
    {
        get;
        private set;
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        this.range = DictionaryConvert.floatValue(parameters, "range");
        // range is passed as the fallback, so data that gives only range gets the same value for
        // attackRange; range must be read first for this to work.
        this.attackRange = DictionaryConvert.floatValue(parameters, "attackRange", this.range);
        this.moveGap = DictionaryConvert.floatValue(parameters, "moveGap");

        this.dash = DictionaryConvert.floatValue(parameters, "dash");
        this.dashSpeed = DictionaryConvert.floatValue(parameters, "dashSpeed");
        this.dashTime = DictionaryConvert.floatValue(parameters, "dashTime");
        this.warningTime = DictionaryConvert.floatValue(parameters, "warningTime");
        // count is given 1 as its fallback, unlike the other numeric fields here.
        this.count = DictionaryConvert.intValue(parameters, "count", 1);
        this.moveDistance = DictionaryConvert.floatValue(parameters, "moveDistance");

        this.atkName = DictionaryConvert.stringValue(parameters, "atkName");
    }
}

/// <summary>
/// Shoot behaviour built on WeaponBulletConfig: bullet settings, including bulletClass, come from
/// the base initialize, and this class adds distances, an offset and an optional dropout.
/// </summary>
public class EnemyShootConfig : WeaponBulletConfig
{
    public float range
    {
        get;
        private set;
    }

    public float attackRange
    {
        get;
        private set;
    }

    public float moveGap
    {
        get;
        private set;
    }

    public float offset
    {
        get;
        private set;
    }

    public EnemyShootConfig dropout
    {
        get;
        private set;
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        this.range = DictionaryConvert.floatValue(parameters, "range");
        // Same fallback as in the melee config: a missing attackRange is read as range.
        this.attackRange = DictionaryConvert.floatValue(parameters, "attackRange", this.range);
        this.moveGap = DictionaryConvert.floatValue(parameters, "moveGap");
        this.offset = DictionaryConvert.floatValue(parameters, "offset");

        object item;
        // A dropout entry is parsed as another EnemyShootConfig from its nested dictionary; that
        // one may carry its own dropout, so the data sets the depth of the chain. Without the key,
        // dropout stays null.
        if (parameters.TryGetValue("dropout", out item))
        {
            this.dropout = new EnemyShootConfig();
            this.dropout.initialize(ObjectConvert.toDictionary(item));
        }

        // Checked after base.initialize, so a bulletClass supplied in the data is kept and only a
        // null one becomes EnemyBullet.
        if (this.bulletClass == null)
        {
            this.bulletClass = "EnemyBullet";
        }
    }
}

/// <summary>
/// One mount point on an enemy weapon: a slot identifier paired with an attachment string.
/// </summary>
public class WeaponSlotConfig : NSConfigObject
{
    /// <summary>
    /// 武器挂载点标识符
    /// </summary>
    public string slot
    {
        get;
        private set;
    }

    /// <summary>
    /// 装备配件编号
    /// </summary>
    public string attachment
    {
        get;
        private set;
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        this.slot = DictionaryConvert.stringValue(parameters, "slot");
        this.attachment = DictionaryConvert.stringValue(parameters, "attachment");
    }
}

/// <summary>
/// Enemy weapon: a type string plus its list of slot and attachment pairs.
/// </summary>
public class EnemyWeaponConfig : NSObject
{
    public string type
    {
        get;
        private set;
    }

    /// <summary>
    /// 配件挂载点
    /// </summary>
    public List<WeaponSlotConfig> slots
    {
        get;
        private set;
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.type = DictionaryConvert.stringValue(parameters, "type");
        // Each element of the slots list is turned into a WeaponSlotConfig by objectListValue.
        this.slots = DictionaryConvert.objectListValue<WeaponSlotConfig>(parameters, "slots");
    }
}

/// <summary>
/// Shield settings: an amount, a type, a hit count and a bloody value.
/// </summary>
public class EnemyShieldConfig : NSObject
{
    public float shield
    {
        get;
        private set;
    }

    public EnemyShieldType type
    {
        get;
        private set;
    }

    public int hitCount
    {
        get;
        private set;
    }

    public float bloody
    {
        get;
        private set;
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.shield = DictionaryConvert.floatValue(parameters, "shield");
        // Health is the default, so a missing or unrecognised type string leaves the shield as
        // Health; only the exact string count selects Count.
        this.type = EnemyShieldType.Health;
        var shieldType = DictionaryConvert.stringValue(parameters, "type");
        if (shieldType == "count")
        {
            this.type = EnemyShieldType.Count;
        }
        else if (shieldType == "health")
        {
            this.type = EnemyShieldType.Health;
        }
        this.hitCount = DictionaryConvert.intValue(parameters, "hitCount");
        this.bloody = DictionaryConvert.floatValue(parameters, "bloody");
    }
}

/// <summary>
/// String constants for the hidden mode values random and turn; EnemyHiddenConfig.type is stored as
/// a plain string, not converted to these.
/// </summary>
public class EnemyHiddenType
{
    public const string Random = "random";
    public const string Turn = "turn";
}

/// <summary>
/// Hidden behaviour: show and hide durations, a list of distances, a mode type, a warning time and
/// a damage width.
/// </summary>
public class EnemyHiddenConfig : NSObject
{
    public float showTime
    {
        get;
        private set;
    }

    public float hiddenTime
    {
        get;
        private set;
    }

    public List<float> distance
    {
        get;
        private set;
    }

    public string type
    {
        get;
        private set;
    }

    public float damageWidth
    {
        get;
        private set;
    }

    public float warningTime
    {
        get;
        private set;
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.showTime = DictionaryConvert.floatValue(parameters, "showTime");
        this.hiddenTime = DictionaryConvert.floatValue(parameters, "hiddenTime");
        // distance is a list rather than a single value, so it is read with floatListValue.
        this.distance = DictionaryConvert.floatListValue(parameters, "distance");
        this.type = DictionaryConvert.stringValue(parameters, "type");
        this.warningTime = DictionaryConvert.floatValue(parameters, "warningTime");
        this.damageWidth = DictionaryConvert.floatValue(parameters, "damageWidth");
    }
}

/// <summary>
/// Chest settings: a single health rate.
/// </summary>
public class EnemyChestConfig : NSObject
{
    public float healthRate
    {
        get;
        private set;
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.healthRate = DictionaryConvert.floatValue(parameters, "healthRate");
    }
}

/// <summary>
/// Bomb settings: bomb time, suicide time and bomb width.
/// </summary>
public class EnemyBombConfig : NSObject
{
    public float bombTime
    {
        get;
        private set;
    }

    public float suicideTime
    {
        get;
        private set;
    }

    public float bombWidth
    {
        get;
        private set;
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.bombTime = DictionaryConvert.floatValue(parameters, "bombTime");
        this.suicideTime = DictionaryConvert.floatValue(parameters, "suicideTime");
        this.bombWidth = DictionaryConvert.floatValue(parameters, "bombWidth");
    }
}

/// <summary>
/// Escape behaviour: approach distances plus an escape time; attackRange falls back to range as in
/// the other behaviour configs.
/// </summary>
public class EnemyEscapeConfig : NSObject
{
    public float range
    {
        get;
        private set;
    }

    public float attackRange
    {
        get;
        private set;
    }

    public float moveGap
    {
        get;
        private set;
    }

    public float escapeTime
    {
        get;
        private set;
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        this.range = DictionaryConvert.floatValue(parameters, "range");
        this.attackRange = DictionaryConvert.floatValue(parameters, "attackRange", this.range);
        this.moveGap = DictionaryConvert.floatValue(parameters, "moveGap");
        this.escapeTime = DictionaryConvert.floatValue(parameters, "escapeTime");
    }
}

/// <summary>
/// Skill behaviour: approach distances, move speed and time, hold times, an attack name and a
/// warning time.
/// </summary>
public class EnemySkillConfig : NSObject
{
    public float range
    {
        get;
        private set;
    }

    public float attackRange
    {
        get;
        private set;
    }

    public float moveGap
    {
        get;
        private set;
    }

    public float moveSpeed
    {
        get;
        private set;
    }

    /// <summary>
    /// 移动时间,超过该时间后敌人释放技能
    /// </summary>
    public float moveTime
    {
        get;
        private set;
    }

    /// <summary>
    /// 收手时间
    /// </summary>
    public List<float> holdTime
    {
        get;
        private set;
    }

    public string atkName
    {
        get;
        private set;
    }

    public float warningTime
    {
        get;
        private set;
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        this.range = DictionaryConvert.floatValue(parameters, "range");
        this.attackRange = DictionaryConvert.floatValue(parameters, "attackRange", this.range);
        this.moveGap = DictionaryConvert.floatValue(parameters, "moveGap");
        this.moveSpeed = DictionaryConvert.floatValue(parameters, "moveSpeed");
        // holdTime is a list read with floatListValue, while moveTime next to it is a single
        // float.
        this.holdTime = DictionaryConvert.floatListValue(parameters, "holdTime");
        this.moveTime = DictionaryConvert.floatValue(parameters, "moveTime");

        this.atkName = DictionaryConvert.stringValue(parameters, "atkName");
        this.warningTime = DictionaryConvert.floatValue(parameters, "warningTime");
    }
}

/// <summary>
/// Full definition of one enemy type, keyed by an id string; behaviour sub-configs are built only
/// for keys present in the data.
/// </summary>
public class EnemyConfig : NSConfigObject
{
    /// <summary>
    /// 敌人编号
    /// </summary>
    public int category
    {
        get;
        private set;
    }

    /// <summary>
    /// 名称
    /// </summary>
    public string enemyName
    {
        get;
        private set;
    }

    /// <summary>
    /// 种类
    /// </summary>
    public string enemyClass
    {
        get;
        private set;
    }

    /// <summary>
    /// 预准备方式
    /// </summary>
    public string prepare
    {
        get;
        private set;
    }

    /// <summary>
    /// 敌人形象
    /// </summary>
    public int character
    {
        get;
        private set;
    }

    /// <summary>
    /// 体型
    /// </summary>
    public Vector2 size
    {
        get;
        private set;
    }

    /// <summary>
    /// 生命值
    /// </summary>
    public double health
    {
        get;
        private set;
    }

    /// <summary>
    /// 攻击力
    /// </summary>
    public double attack
    {
        get;
        private set;
    }

    /// <summary>
    /// 防御力
    /// </summary>
    public double defense
    {
        get;
        private set;
    }

    /// <summary>
    /// 补充Energy
    /// </summary>
    public float energy
    {
        get;
        private set;
    }

    /// <summary>
    /// 移动位移
    /// </summary>
    public float moveSpeed
    {
        get;
        private set;
    }

    /// <summary>
    /// 不可击晕
    /// </summary>
    public bool unstunned
    {
        get;
        private set;
    }

    /// <summary>
    /// 不可击退
    /// </summary>
    public bool unhitback
    {
        get;
        private set;
    }

    /// <summary>
    /// 免疫击飞
    /// </summary>
    public bool unhitfly
    {
        get;
        private set;
    }

    /// <summary>
    /// 不可打断
    /// </summary>
    public bool uninterrupted
    {
        get;
        private set;
    }

    /// <summary>
    /// 攻击CD
    /// </summary>
    public List<float> cooldowns
    {
        get;
        private set;
    }

    public EnemyWeaponConfig weaponConfig
    {
        get;
        private set;
    }

    public EnemyMeleeConfig meleeConfig
    {
        get;
        private set;
    }

    public EnemyShootConfig shootConfig
    {
        get;
        private set;
    }

    public EnemyDodgeConfig dodgeConfig
    {
        get;
        private set;
    }

    public EnemyShieldConfig shieldConfig
    {
        get;
        private set;
    }

    public EnemyChestConfig chestConfig
    {
        get;
        private set;
    }

    public EnemyHiddenConfig hiddenConfig
    {
        get;
        private set;
    }

    public EnemyBombConfig bombConfig
    {
        get;
        private set;
    }

    public EnemyEscapeConfig escapeConfig
    {
        get;
        private set;
    }

    public EnemySkillConfig skillConfig
    {
        get;
        private set;
    }

    public string characterString
    {
        get;
        private set;
    }

    /// <summary>
    /// 攻击模式
    /// </summary>
    public int attackMode
    {
        get;
        private set;
    }

    /// <summary>
    /// 攻击距离
    /// </summary>
    public float range
    {
        get;
        private set;
    }

    public float attackRange
    {
        get;
        private set;
    }

    public float moveGap
    {
        get;
        private set;
    }

    /// <summary>
    /// Fallback range, attackRange and moveGap, used when no behaviour sets attackMode or when
    /// reloadByAttackMode gets a mode outside 1 to 4.
    /// </summary>
    public const float DefaultRange = 80;
    public const float DefaultMoveGap = 30;

    /// <summary>
    /// Maps each data key to the class name of the sub-config built for it. Adding a behaviour
    /// means adding an entry here and a typed property read from _configs.
    /// </summary>
    public static Dictionary<string, string> SubClassParameters = new Dictionary<string, string>()
    {
        {"weapon", "EnemyWeaponConfig"},
        {"melee", "EnemyMeleeConfig"},
        {"shoot", "EnemyShootConfig"},
        {"dodge", "EnemyDodgeConfig"},
        {"shield", "EnemyShieldConfig"},
        {"chest", "EnemyChestConfig"},
        {"hidden", "EnemyHiddenConfig"},
        {"bomb", "EnemyBombConfig"},
        {"escape", "EnemyEscapeConfig"},
        {"skill", "EnemySkillConfig"}
    };
    /// <summary>
    /// Sub-configs built during initialize, keyed by the same data keys as SubClassParameters.
    /// </summary>
    private Dictionary<string, NSObject> _configs;

    public override void initialize(string key, Dictionary<string, object> parameters)
    {
        base.initialize(key, parameters);

        // id comes from the key string, not from the parameters, through ObjectConvert.toInt.
        this.id = ObjectConvert.toInt(key);
        this.category = DictionaryConvert.intValue(parameters, "category");
        this.enemyName = DictionaryConvert.stringValue(parameters, "enemyName");
        this.enemyClass = DictionaryConvert.stringValue(parameters, "enemyClass");
        this.character = DictionaryConvert.intValue(parameters, "character");
        this.size = DictionaryConvert.vector2ListValue(parameters, "size");
        this.health = DictionaryConvert.doubleValue(parameters, "health");
        this.attack = DictionaryConvert.doubleValue(parameters, "attack");
        // defense has a fallback of 1, while attack and health have none.
        this.defense = DictionaryConvert.doubleValue(parameters, "defense", 1);
        // cooldown may be given as a list or as a single number. When the list read yields no
        // entries, the key is read again as one float and added, so cooldowns has at least one
        // entry afterwards.
        this.cooldowns = DictionaryConvert.floatListValue(parameters, "cooldown");
        if (this.cooldowns.Count == 0)
        {
            var cooldown = DictionaryConvert.floatValue(parameters, "cooldown");
            this.cooldowns.Add(cooldown);
        }
        this.moveSpeed = DictionaryConvert.floatValue(parameters, "moveSpeed");
        this.energy = DictionaryConvert.floatValue(parameters, "energy");
        this.unstunned = DictionaryConvert.boolValue(parameters, "unstunned");
        this.unhitback = DictionaryConvert.boolValue(parameters, "unhitback");
        this.unhitfly = DictionaryConvert.boolValue(parameters, "unhitfly");
        this.uninterrupted = DictionaryConvert.boolValue(parameters, "uninterrupted");
        // prepare falls back to normal when absent.
        this.prepare = DictionaryConvert.stringValue(parameters, "prepare", "normal");

        // Recreated on every initialize, so a reinitialized config drops sub-configs whose keys
        // are no longer in the data.
        this._configs = new Dictionary<string, NSObject>();
        foreach (var item in EnemyConfig.SubClassParameters)
        {
            object configParameters = null;
            if (parameters.TryGetValue(item.Key, out configParameters))
            {
                // The class name from SubClassParameters is handed to DataUtils to get an
                // instance, which then initializes itself from the nested dictionary under that
                // key.
                var config = SingletonData<DataUtils>.Instance.getObject<NSObject>(item.Value);
                config.initialize(ObjectConvert.toDictionary(configParameters));
                this._configs[item.Key] = config;
            }
        }

        // Each typed property is read from _configs with an as cast, so an object of another type
        // would leave that property null.
        this.weaponConfig = DictionaryConvert.objectValue(this._configs, "weapon") as EnemyWeaponConfig;
        this.meleeConfig = DictionaryConvert.objectValue(this._configs, "melee") as EnemyMeleeConfig;
        this.shootConfig = DictionaryConvert.objectValue(this._configs, "shoot") as EnemyShootConfig;
        this.dodgeConfig = DictionaryConvert.objectValue(this._configs, "dodge") as EnemyDodgeConfig;
        this.shieldConfig = DictionaryConvert.objectValue(this._configs, "shield") as EnemyShieldConfig;
        this.chestConfig = DictionaryConvert.objectValue(this._configs, "chest") as EnemyChestConfig;
        this.hiddenConfig = DictionaryConvert.objectValue(this._configs, "hidden") as EnemyHiddenConfig;
        this.bombConfig = DictionaryConvert.objectValue(this._configs, "bomb") as EnemyBombConfig;
        this.escapeConfig = DictionaryConvert.objectValue(this._configs, "escape") as EnemyEscapeConfig;
        this.skillConfig = DictionaryConvert.objectValue(this._configs, "skill") as EnemySkillConfig;

        // The character number is also kept in string form.
        this.characterString = this.character.ToString();

        // Mode is chosen by priority: melee 1, shoot 2, escape 3, skill 4, otherwise 0. An enemy
        // with both melee and shoot gets 1 and uses the melee distances; dodge, shield and the
        // other sub-configs do not affect the mode.
        if (this.meleeConfig != null)
        {
            this.attackMode = 1;
        }
        else if (this.shootConfig != null)
        {
            this.attackMode = 2;
        }
        else if (this.escapeConfig != null)
        {
            this.attackMode = 3;
        }
        else if (this.skillConfig != null)
        {
            this.attackMode = 4;
        }
        else
        {
            this.attackMode = 0;
        }

        // Copies the chosen behaviour's distances onto this config, so it must run after the typed
        // properties are set.
        this.reloadByAttackMode(this.attackMode);
    }

    /// <summary>
    /// Sets attackMode and copies range, attackRange and moveGap from the matching behaviour. Modes
    /// 1 to 4 require the matching melee, shoot, escape or skill sub-config to be set, since its
    /// fields are read directly.
    /// </summary>
    public void reloadByAttackMode(int mode)
    {
        this.attackMode = mode;
        if (this.attackMode == 1)
        {
            this.range = this.meleeConfig.range;
            this.attackRange = this.meleeConfig.attackRange;
            this.moveGap = this.meleeConfig.moveGap;
        }
        else if (this.attackMode == 2)
        {
            this.range = this.shootConfig.range;
            this.attackRange = this.shootConfig.attackRange;
            this.moveGap = this.shootConfig.moveGap;
        }
        else if (this.attackMode == 3)
        {
            this.range = this.escapeConfig.range;
            this.attackRange = this.escapeConfig.attackRange;
            this.moveGap = this.escapeConfig.moveGap;
        }
        else if (this.attackMode == 4)
        {
            this.range = this.skillConfig.range;
            this.attackRange = this.skillConfig.attackRange;
            this.moveGap = this.skillConfig.moveGap;
        }
        else
        {
            // Any other mode, including 0, uses 80 for both ranges and 30 for moveGap.
            this.range = EnemyConfig.DefaultRange;
            this.attackRange = EnemyConfig.DefaultRange;
            this.moveGap = EnemyConfig.DefaultMoveGap;
        }
    }
}
