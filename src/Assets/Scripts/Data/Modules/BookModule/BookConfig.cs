/*
 * Defines the numeric codes for book quality, upgrade ad kinds and book ids, and parses one book
 * entry from configuration into BookConfig. BookConfig.initialize copies the scalar fields and
 * builds the shoot and skin sub-configs only when their keys exist. It always builds the unlock
 * config and looks up a shared object config by objectType and id. The per-level value list feeds
 * getLevelValue, which BookData sums as a book levels up, while getChapterMax picks the level cap
 * for a chapter or for endless mode.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is the unlock requirement for a book; only the chapter id is read from its dictionary.
/// </summary>
public class BookUnlockConfig
{
    // 解锁章节
    public int chapterId { get; private set; }

    public BookUnlockConfig(Dictionary<string, object> config)
    {
        chapterId = DictionaryConvert.intValue(config, "chapterId");
    }
}

/// <summary>
/// The quality codes 1 to 3 have the same values as BookAds Gray, Yellow and Black, so
/// BookConfigRoot.adsCounts can be indexed by either.
/// </summary>
public class BookQuality
{
    // 等品质
    public const int Black = 3;
    // 中品质
    public const int Yellow = 2;
    // 低品质
    public const int Cheap = 1;
}

/// <summary>
/// Upgrade ad codes 1 to 3 match the BookQuality values, and Refresh uses 4.
/// </summary>
public class BookAds
{

    // 黑色升级广告
    public const int Black = 3;
    // 黄色升级广告
    public const int Yellow = 2;
    // 灰色升级广告
    public const int Gray = 1;
    // 刷新广告
    public const int Refresh = 4;
    // 最小值
    public const int Min = 1;
    // 最大值
    public const int Max = 5;
}

/// <summary>
/// These book id codes are compared against BookConfig.id. The attached-bullet ids start at 1008,
/// apart from the 1 to 35 range.
/// </summary>
public class BookId
{
    // 生命值增益
    public const int increaseHealth = 1;
    // 伤害增益
    public const int increaseAttack = 2;
    // 电击伤害
    public const int shockAttack = 3;
    // 生命偷取
    public const int vampire = 4;
    // 冲击波
    public const int shockwave = 5;
    // 暴击
    public const int criticalAttack = 6;
    // 触发无敌时间
    public const int invincible = 7;
    // 击杀回血
    public const int bloody = 8;
    // 变成金币
    public const int midas = 9;
    // 背后增伤
    public const int backAttack = 10;
    // 触发次数的护盾
    public const int shield = 11;
    // 麻痹
    public const int benumb = 12;
    // 二次伤害
    public const int secondaryDamage = 13;
    // 持续伤害
    public const int dot = 14;
    // 内嵌主角伤害计算
    public const int autoAttack = 15;
    // 蓄力冲击
    public const int charge = 16;
    // 攻击时增加一次小伤害
    public const int increaseLittleAttack = 17;
    // 具备一定概率强化暴击的伤害提升图鉴 有CD时间
    public const int criticalHit = 18;
    //1s恢复残血血量 低频率 50%
    public const int recoveryLittleHealth = 19;
    //1s恢复残血血量 高频率 20%
    public const int recoveryHealth = 20;
    // 背后攻击（对优先级很高的代码基础上 进行附加伤害）
    public const int backIncreaseAttack = 21;
    // 满血条增伤比例
    public const int fullHealthAttack = 22;
    // 照成致死伤害
    public const int killImmediately = 23;
    // 低血量激活一次小额的护盾
    public const int littleShield = 24;
    // 瞬间秒杀游戏结束后 检测英雄道具 是否有重生图鉴
    public const int continueLife = 25;
    // 触发极致攻击 伤害提升
    public const int perfectAttack = 26;
    // 技能炸弹
    public const int backBomb = 27;
    // 短剑
    public const int dfSword = 28;
    // 军刀
    public const int jlKnife = 29;
    // 攻击收割
    public const int finishFight = 30;
    // 回旋剑
    public const int circleSword = 31;
    // 剧毒回旋剑
    public const int circlePoisonSword = 32;
    // 厉魂剑
    public const int evilSpirit = 33;
    // 自动索敌
    public const int autoSelect = 34;
    //进入结算 查找是否有重生图鉴
    public const int continueLife2 = 35;
    #region 附加子弹
    // 追踪炸弹
    public const int FollowBomb = 1008;
    // 回旋剑随机增伤
    public const int IncreaseCircleSword = 1009;

    #endregion
}

public class BookConfig : NSConfigObject
{
    // 用于判断浮点数零界点
    public const float threshold = 10f;
    // 类型
    public string type { get; private set; }
    // 品质
    public int quality { get; private set; }
    // 累加名字
    public string accUpgradeName { get; private set; }
    // 固定值
    public List<double> values { get; private set; }
    // 最大伤害
    public double maxValue { get; private set; }

    // 基础增伤比例
    public float baseExtra { get; private set; }
    // 冷却时间
    public float cooldown { get; private set; }
    // 可次数
    public int count { get; private set; }
    // 可观看广告
    public bool canViewAds { get; private set; }
    // 一段时间内触发概率
    public float interval { get; private set; }
    // 概率
    public float probability { get; private set; }
    // 触发次数
    public int triggerCount { get; private set; }
    // 效果时间
    public float effectTime { get; private set; }
    // 攻速增益
    public float attackRate { get; private set; }
    // 攻速增益 最小比例
    public float minAttackRate { get; private set; }
    // 攻速增益 最大比例
    public float maxAttackRate { get; private set; }
    // 生命值比例 没有固定值属性
    public float healthRate { get; private set; }
    // 消减生命比例
    public float decreaseHealth { get; private set; }
    // 躲避概率
    public float dodge { get; private set; }
    // 角度
    public float angle { get; private set; }

    // 晕眩时间
    public float triggerTime { get; private set; }
    // 充能冲击 时长内 
    public List<float> chargeTime { get; private set; }
    // 获得相应的伤害倍率
    public List<float> chargeRate { get; private set; }
    // 范围增益
    public List<float> chargeRange { get; private set; }
    // 尺寸增益
    public Vector2 size { get; private set; }
    // 子弹
    public WeaponShootConfig shoot { get; private set; }
    // 解锁条件
    public BookUnlockConfig unlock { get; private set; }
    /// <summary>
    /// This is set only when the entry has a "skin" key; otherwise it stays null.
    /// </summary>
    public HeroSkinConfig skin { get; private set; }
    // 进度条的MAX 对应着章节 0 代表无尽模式
    public List<int> chapterMax { get; private set; }
    // 无尽模式下的进度条MAX
    public int endlessMax { get; private set; }

    /// <summary>
    /// This is fetched from ObjectDataHandler by objectType and id, so the lookup in initialize has
    /// to come after id is parsed.
    /// </summary>
    public ObjectConfig objectConfig { get; private set; }

    // 是否返回入池
    public bool returnToPool { get { return quality != BookQuality.Black; } }

    // 对象类型
    public virtual string objectType { get { return "book"; } }

    /// <summary>
    /// id is parsed from the dictionary key, so each entry's key in the config dictionary is its
    /// book id.
    /// </summary>
    public override void initialize(string key, Dictionary<string, object> parameters)
    {
        base.initialize(key, parameters);
        id = ObjectConvert.toInt(key);
        type = DictionaryConvert.stringValue(parameters, "type");
        quality = DictionaryConvert.intValue(parameters, "quality");
        accUpgradeName = DictionaryConvert.stringValue(parameters, "accUpgradeName");
        values = DictionaryConvert.doubleListValue(parameters, "value");
        // A scalar "value" gives no list entries, so it is wrapped as a one-item list.
        // getLevelValue then returns that same number for every level.
        if (values.Count == 0)
        {
            values.Add(DictionaryConvert.doubleValue(parameters, "value"));
        }
        maxValue = DictionaryConvert.doubleValue(parameters, "maxValue");
        baseExtra = DictionaryConvert.floatValue(parameters, "baseExtra");
        cooldown = DictionaryConvert.floatValue(parameters, "cooldown");
        count = DictionaryConvert.intValue(parameters, "count");
        canViewAds = DictionaryConvert.boolValue(parameters, "canViewAds");
        interval = DictionaryConvert.floatValue(parameters, "interval");
        probability = DictionaryConvert.floatValue(parameters, "probability");
        triggerCount = DictionaryConvert.intValue(parameters, "triggerCount");
        effectTime = DictionaryConvert.floatValue(parameters, "effectTime");
        attackRate = DictionaryConvert.floatValue(parameters, "attackRate");
        minAttackRate = DictionaryConvert.floatValue(parameters, "minAttackRate");
        maxAttackRate = DictionaryConvert.floatValue(parameters, "maxAttackRate");
        healthRate = DictionaryConvert.floatValue(parameters, "healthRate");
        decreaseHealth = DictionaryConvert.floatValue(parameters, "decreaseHealth");
        angle = DictionaryConvert.floatValue(parameters, "angle");
        dodge = DictionaryConvert.floatValue(parameters, "dodge");
        size = DictionaryConvert.vector2ListValue(parameters, "size");
        // 晕眩时间
        triggerTime = DictionaryConvert.floatValue(parameters, "triggerTime");
        chargeTime = DictionaryConvert.floatListValue(parameters, "chargeTime");
        // 获得相应的伤害倍率
        chargeRate = DictionaryConvert.floatListValue(parameters, "chargeRate");
        // 范围增益
        chargeRange = DictionaryConvert.floatListValue(parameters, "chargeRange");
        // shoot stays null when the key is absent, and BookConfigRoot skips such books when it
        // collects bullet stacks.
        object weaponNode;
        if (parameters.TryGetValue("shoot", out weaponNode))
        {
            // 创建射击配置
            shoot = new WeaponShootConfig();
            shoot.initialize(ObjectConvert.toDictionary(weaponNode));
        }
        object skinNode;
        if (parameters.TryGetValue("skin", out skinNode))
        {
            // 创建皮肤配置
            skin = new HeroSkinConfig();
            skin.initialize(ObjectConvert.toDictionary(skinNode));
        }
        // 创建解锁配置
        unlock = new BookUnlockConfig(DictionaryConvert.dictionaryValue(parameters, "unlock"));
        // 创建章节MAX配置信息
        chapterMax = DictionaryConvert.intListValue(parameters, "chapterMax");
        // 尝试创建对象配置
        objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(objectType, id);
        endlessMax = DictionaryConvert.intValue(parameters, "endlessMax");
    }

    /// <summary>
    /// Endless mode ignores chapterId. Otherwise, with chapterMax [3, 5, 8], chapter 1 gives 3 and
    /// chapter 2 gives 5. Chapter 7 clamps to index 2 and gives 8, and chapter 0 also takes the
    /// last entry, 8.
    /// </summary>
    public int getChapterMax(bool endlessStage, int chapterId)
    {
        if (endlessStage)
        {
            return endlessMax;
        }

        if (chapterId == 0)
            return chapterMax[chapterMax.Count - 1];

        return chapterMax[Mathf.Min(chapterMax.Count - 1, chapterId - 1)];
    }

    /// <summary>
    /// Returns the value for the first level alone, which is values[0].
    /// </summary>
    public double getFirstLevelValue()
    {
        return getLevelValue(0);
    }

    /// <summary>
    /// Sums addLevel consecutive entries starting at index level, clamping each index to the last
    /// entry. With values [1, 2, 3], getLevelValue(1, 3) adds values[1] + values[2] + values[2] =
    /// 8. An addLevel of 0 or less returns 0.
    /// </summary>
    public double getLevelValue(int level, int addLevel = 1)
    {
        double value = 0;
        for (int i = level; i < level + addLevel; i++)
        {
            int index = Mathf.Min(i, values.Count - 1);
            double _value = values[index];
            value += _value;
        }
        return value;
    }
}
