/*
 * Holds weapon configuration parsed from dictionaries, the per-hero weapon skill save data, and
 * wrappers the UI uses to show weapons. WeaponConfigRoot first builds the shared recast, resolve,
 * skill and upgrade tables. It then constructs every WeaponConfig with itself as the root, so each
 * weapon can look those tables up. Afterwards it groups the weapons by type and collects the
 * distinct bullet kinds. HeroWeaponData nests HeroWeaponSkillData and then
 * HeroWeaponSkillStateData; the inner entries are created on first lookup and flattened into lists
 * by toCacheData. WeaponUIData combines a config, an owned instance and skill data, and counts
 * uses for display.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bullet parameters filled by initialize; bulletCount and bulletGroupCount default to 1 and the
/// three flags to false when their keys are absent.
/// </summary>
public class WeaponBulletConfig : NSObject
{
	public int bulletIconId { get; private set; }
	public string bulletSa { get; private set; }
	public Vector2 size { get; private set; }
	public float speed { get; private set; }
	/// <summary>
	/// The setter is public so WeaponShootConfig can fill in a class name after the base initialize
	/// has run.
	/// </summary>
	public string bulletClass { get; set; }
	public float warningTime { get; private set; }
	public float interval { get; private set; }
	public float effectTime { get; private set; }
	public int shootTimes { get; private set; }
	public int bulletCount { get; private set; }
	public float bulletInterval { get; private set; }
	/// <summary>
	/// Declared float but filled through intValue in initialize, so it only ever holds a whole
	/// number from configuration.
	/// </summary>
	public float bulletGroupCount { get; private set; }
	public float bulletGroupInterval { get; private set; }
	public bool isEdge { get; private set; }
	public bool showPath { get; private set; }
	public bool isFollow { get; private set; }
	public DotConfig dot { get; private set; }
	public float offset { get; private set; }

	/// <summary>
	/// Derived at the end of initialize; WeaponConfigRoot pairs it with bulletClass to tell bullet
	/// kinds apart.
	/// </summary>
	public string character { get;  private set; }

	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);

		bulletIconId = DictionaryConvert.intValue(parameters, "bulletIconId");
		bulletSa = DictionaryConvert.stringValue(parameters, "bulletSa");
		size = DictionaryConvert.vector2ListValue(parameters, "size");
		speed = DictionaryConvert.floatValue(parameters, "speed");
		bulletClass = DictionaryConvert.stringValue(parameters, "bulletClass");
		warningTime = DictionaryConvert.floatValue(parameters, "warningTime");
		interval = DictionaryConvert.floatValue(parameters, "interval");
		effectTime = DictionaryConvert.floatValue(parameters, "effectTime");
		shootTimes = DictionaryConvert.intValue(parameters, "shootTimes");
		bulletCount = DictionaryConvert.intValue(parameters, "bulletCount", 1);
		bulletInterval = DictionaryConvert.floatValue(parameters, "bulletInterval");
		bulletGroupCount = DictionaryConvert.intValue(parameters, "bulletGroupCount", 1);
		bulletGroupInterval = DictionaryConvert.floatValue(parameters, "bulletGroupInterval");
		isEdge = DictionaryConvert.boolValue(parameters, "isEdge", false);
		showPath = DictionaryConvert.boolValue(parameters, "showPath", false);
		isFollow = DictionaryConvert.boolValue(parameters, "isFollow", false);
		offset = DictionaryConvert.floatValue(parameters, "offset");

		object dotValue;
		// Without a "dot" key, dot keeps its previous value, which is null on a freshly created
		// object.
		if (parameters.TryGetValue("dot", out dotValue))
		{
			dot = new DotConfig(dotValue.toDictionary());
		}

		// A null or empty bulletSa falls back to the icon id, so bulletIconId 12 gives "12", while
		// a bulletSa of "abc" is used as is.
		character = bulletSa == null || bulletSa.Length == 0 ? bulletIconId.ToString() : bulletSa;
	}
}

/// <summary>
/// Shooting settings for a weapon, created by name through WeaponConfig.SubClassParameters from the
/// "shoot" key.
/// </summary>
public class WeaponShootConfig : WeaponBulletConfig
{
    public int count { get; private set; }
    public float attackRate { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        count = DictionaryConvert.intValue(parameters, "count");
        // Defaults to 1.0 when the key is missing, unlike the bullet floats, which have no
        // explicit default.
        attackRate = DictionaryConvert.floatValue(parameters, "attackRate", 1.0f);

        // Runs after base.initialize so it sees the parsed value; only null is replaced, so an
        // empty string from configuration is kept.
        if (bulletClass == null)
        {
            bulletClass = "HeroBullet";
        }
    }
}

/// <summary>
/// Values compared against WeaponConfig.equipType, for example in
/// WeaponEquipUIData.checkEquipTypeAndUnlock.
/// </summary>
public class WeaponEquipType
{
	public const int Weapon = 0;
	public const int Hat = 1;
	public const int Armor = 2;
	public const int Acc = 3;
	public const int Pet = 5;
}
public class WeaponSkillType
{
    public const int None = 0;
    public const int CriticalAttack = 1;    // 暴击: 攻击力增加
    public const int Dot = 2;       // Dot伤害: 间隔一个时间，掉一定数值的血
    public const int Shield = 3;    // 护盾(防御增加): 减少伤害
    public const int Vampire = 5;   // 攻击加血: 攻击后吸收部分伤害
    public const int PowerupVampire = 6; // 进阶后才生效的攻击加血
    public const int KillHealth = 7; // 击杀怪物掉落血包
    public const int Dodge = 8; // 上装闪避天赋
    public const int CriticalAddAttack = 9;  // 天赋暴击附带：爆炸等攻击10%概率增加
    public const int PowerupInvincible = 10; // 进阶后才生效的：上装中的无敌时间增加 2秒
    public const int Proguard = 11; // 进阶护法的回血保护
    public const int HitbackAttack = 12; // 进阶武器的反伤
    public const int InvincibleBloody = 13; // 神盾-血狱（无敌期间碰撞怪物会死亡）
    public const int BackReduceDamage = 14; // 染血背后减伤
    public const int HitStun = 15;// 击晕
    public const int HitBack = 16;// 击退
    public const int HitFly = 17;// 击飞
    public const int ContinueDecreaseAttack = 18;// 染血闪电
    public const int TulongEffect = 19;// 屠龙部分
	public const int JingubangEffect = 20;//金箍棒部分
}

/// <summary>
/// Tier values stored in WeaponConfig.type; highRank and the default recast id compare against them
/// numerically.
/// </summary>
public class WeaponType
{
	public const int Normal = 0;
	public const int Good = 1;
	public const int GoodPlus = 2;
	public const int Rare = 3;
	public const int RarePlus = 4;
	public const int Epic = 5;
	public const int EpicPlus = 6;
	public const int Legend = 7;
	public const int LegendPlus = 8;
}

/// <summary>
/// String identifiers for the hero weapon classes.
/// </summary>
public class WeaponClass
{
	public const string HeroPunch = "hero1";
	public const string HeroArcher = "hero2";
	public const string HeroSword = "hero3";
	public const string HeroKnife = "hero4";
	public const string HeroStick = "hero5";
	public const string HeroHammer = "hero6";
	public const string HeroHalberd = "hero7";
	public const string HeroYitian = "hero8";
	public const string HeroTulong = "hero9";
}
public class WeaponId
{
	public const int Punch = 0;
}

/// <summary>
/// One chapter and stage pair where a weapon can be obtained; WeaponConfig.updateValue collects and
/// sorts these.
/// </summary>
public class WeaponGetConfig
{
	public int chapterId { get; private set; }
	public int stageId { get; private set; }

	public WeaponGetConfig(int chapterId, int stageId)
	{
		this.chapterId = chapterId;
		this.stageId = stageId;
	}
}

/// <summary>
/// 武器动画配置
/// </summary>
public class WeaponAnimeConfig : NSObject
{
	/// <summary>
	/// 挂点数组
	/// </summary>
	public List<WeaponSlotConfig> slots { get; private set; }

	/// <summary>
	/// Reads "slots" as a list of WeaponSlotConfig objects.
	/// </summary>
	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);

		slots = DictionaryConvert.objectListValue<WeaponSlotConfig>(parameters, "slots");
	}
}

public class WeaponSoundConfig : NSConfigObject
{
	/// <summary>
	///  特效播放音效
	/// </summary>
	public string sound { get; private set; }
	public bool stopWhenExit { get; private set; }

	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);

		// The id is read explicitly from "id" after the base initialize has run.
		id = DictionaryConvert.intValue(parameters, "id");
		sound = DictionaryConvert.stringValue(parameters, "sound");
		stopWhenExit = DictionaryConvert.boolValue(parameters, "stopWhenExit", false);
	}
}

/// <summary>
/// 武器特效类型
/// ‘aoe’：对range内的怪物进行攻击，一般用于近战
/// ‘vampire’：攻击挂点目标，同时对目标和自己进行回复，一般用于远程
/// </summary>
public class WeaponEffectType
{
	public const string Aoe = "aoe";
	public const string Vampire = "vampire";
}

/// <summary>
/// 武器特效攻击配置
/// </summary>
public class WeaponEffectConfig : NSConfigObject
{
	/// <summary>
	/// 武器类型
	/// ‘aoe’：对range内的怪物进行攻击，一般用于近战
	/// ‘vampire’：攻击挂点目标，同时对目标和自己进行回复，一般用于远程
	/// </summary>
	public string type { get; private set; }
	/// <summary>
	/// 攻击范围
	/// </summary>
	public float range { get; private set; }
	/// <summary>
	/// 攻击频率
	/// </summary>
	public float attackRate { get; private set; }
	/// <summary>
	/// 动画播放到一半时进行攻击
	/// </summary>
	public float effectRate { get; private set; }
	/// <summary>
	/// 每秒最大攻击次数,该数值可能会被游戏配置覆盖
	/// </summary>
	public int attackCount { get; private set; }
	/// <summary>
	/// 攻击概率
	/// </summary>
	public float probability { get; private set; }
	/// <summary>
	/// 回血参数
	/// </summary>
	public float value { get; private set; }

	/// <summary>
	/// Every field is read without an explicit default, so a missing key gets whatever
	/// DictionaryConvert returns by default.
	/// </summary>
	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);

		id = DictionaryConvert.intValue(parameters, "id");
		type = DictionaryConvert.stringValue(parameters, "type");
		range = DictionaryConvert.floatValue(parameters, "range");
		attackRate = DictionaryConvert.floatValue(parameters, "attackRate");
		effectRate = DictionaryConvert.floatValue(parameters, "effectRate");
		attackCount = DictionaryConvert.intValue(parameters, "attackCount");
		probability = DictionaryConvert.floatValue(parameters, "probability");
		value = DictionaryConvert.floatValue(parameters, "value");
	}
}

/// <summary>
/// 武器配置
/// </summary>
public class WeaponConfig
{
	public const float threshold = 10f;

	/// <summary>
	/// 武器id
	/// </summary>
	public int id { get; private set; }
	/// <summary>
	/// 是否丢弃(还需要配置删除)
	/// </summary>
	public bool discard { get; private set; }
	/// <summary>
	/// 武器类型
	/// </summary>
	public int type { get; private set; }

	/// <summary>
	/// type is used as an index into EduWeapon.StageNames, so it must lie within that array's
	/// bounds.
	/// </summary>
	public string getTypeString()
    {
		return EduWeapon.StageNames[type];
	}
	/// <summary>
	/// 是否高级
	/// </summary>
	/// <value><c>true</c> if high rank; otherwise, <c>false</c>.</value>
	public bool highRank
	{
		get
		{
			// True only for the even "Plus" tiers 2, 4, 6 and 8; Rare (3) gives false and RarePlus
			// (4) gives true.
			return type == WeaponType.GoodPlus
			   || type == WeaponType.RarePlus
			   || type == WeaponType.EpicPlus
			   || type == WeaponType.LegendPlus;
		}
	}

	/// <summary>
	/// 武器类型
	/// </summary>
	public int equipType { get; private set; }
	/// <summary>
	/// 开启武器耗材
	/// </summary>
	public int unlockCostId { get; private set; }

	/// <summary>
	///  升级耗材
	/// </summary>
	public int upgradeCostId { get; private set; }

	/// <summary>
	/// Defaults to 1 when "skillCount" is absent.
	/// </summary>
	public int skillCount { get; private set; }

	/// <summary>
	/// 技能
	/// </summary>
	public List<WeaponSkillConfig> skills { get; private set; }

	/// <summary>
	/// 特效配置
	/// </summary>
	public Dictionary<int, WeaponEffectConfig> effects { get; private set; }

	public Dictionary<int, WeaponSoundConfig> sounds { get; private set; }

	/// <summary>
	/// 动画（射击、挥攻击）动画名
	/// </summary>
	public string aniName { get; private set; }
	/// <summary>
	/// 射击、挥手 动画播放次数
	/// </summary>
	public int aniMax { get; private set; }
	/// <summary>
	/// 射击挥手 动画播放间隔
	/// </summary>
	public float aniDelay { get; private set; }

	/// <summary>
	/// 分解配置
	/// </summary>
	public WeaponResolveConfig resolve { get; private set; }
	/// <summary>
	/// 刷新配置
	/// </summary>
	public WeaponRecastConfig recast { get; private set; }
	public List<ObjectKeyCount> recastBaseCost { get; private set; }
	public List<ObjectKeyCount> recastSkillCost { get; private set; }
	public bool countByPercent
	{
		// Reads upgrade without a null check; the root passes null for the default config and for
		// weapon ids that are missing from upgradeConfigs.
		get { return upgrade.type == WeaponUpgradeType.Percentage; }
	}

	public WeaponAnimeConfig anime { get; private set; }
	public WeaponMeleeConfig melee { get; private set; }
	public WeaponShootConfig shoot { get; private set; }
	public WeaponUpgradeConfig upgrade { get; private set; }
	public PetConfig pet { get; private set; }
	public bool isPet { get; private set; }

	/// <summary>
	/// Sub-configs created in the constructor, keyed by "melee", "shoot" or "weapon"; the typed
	/// properties below are read from it.
	/// </summary>
	private Dictionary<string, NSObject> _configs;
	public ObjectConfig objectConfig { get; private set; }

	public List<WeaponGetConfig> getConfigs { get; private set; }
	public string simpleGetString { get; private set; }
	public string getString { get; private set; }
	public int dropChapterId{ get; private set; }

	/// <summary>
	/// Maps a config key to the class name that DataUtils instantiates. Note that the "weapon" key
	/// feeds the anime property.
	/// </summary>
	public static Dictionary<string, string> SubClassParameters = new Dictionary<string, string>
	{
		{"melee", "WeaponMeleeConfig"},
		{"shoot", "WeaponShootConfig"},
		{"weapon", "WeaponAnimeConfig"}
	};

	/// <summary>
	/// Leaves every property at its default and runs no parsing.
	/// </summary>
	public WeaponConfig()
	{
	}

	/// <summary>
	/// configRoot must already hold its skills, resolves and recasts tables, because they are read
	/// here; WeaponConfigRoot fills them before it constructs any weapon.
	/// </summary>
	public WeaponConfig(int id, Dictionary<string, object> config, WeaponUpgradeConfig upgradeConfig, WeaponConfigRoot configRoot)
	{
		this.id = id;

		discard = DictionaryConvert.boolValue(config, "discard");
		type = DictionaryConvert.intValue(config, "type");
		equipType = DictionaryConvert.intValue(config, "equipType");
		unlockCostId = DictionaryConvert.intValue(config, "unlockCostId");
		upgradeCostId = DictionaryConvert.intValue(config, "upgradeCostId");
		upgrade = upgradeConfig;

		skillCount = DictionaryConvert.intValue(config, "skillCount", 1);

		var skillIds = DictionaryConvert.intListValue(config, "skill");
		skills = new List<WeaponSkillConfig>();
		// Skill ids that are not found in configRoot.skills are skipped without error; the
		// remaining skills keep their configured order.
		foreach (var skillId in skillIds)
		{
			WeaponSkillConfig configOut = null;
			if (configRoot.skills.TryGetValue(skillId, out configOut))
			{
				skills.Add(configOut);
			}
		}

		effects = DictionaryConvert.objectDictValueByList<WeaponEffectConfig>(config, "effect");
		sounds = DictionaryConvert.objectDictValueByList<WeaponSoundConfig>(config, "sound");

		// A missing "resolve" key means resolve id 1; an id that is not in the table leaves
		// resolve null.
		var resolveId = DictionaryConvert.intValue(config, "resolve", 1);
		resolve = DictionaryConvert.objectValue(configRoot.resolves, resolveId, null);

        //小于7都设置成 0鞋子
		var recastId = DictionaryConvert.intValue(config, "recast", this.type < WeaponType.Legend ? 0 : 1);
		recast = DictionaryConvert.objectValue(configRoot.recasts, recastId, null);

		// When no recast is found, recastBaseCost and recastSkillCost stay null rather than empty.
		if(recast != null)
        {
			recastBaseCost = new List<ObjectKeyCount>();
            foreach (var cost in recast.baseCost)
            {
                // The generic "weaponChip" cost becomes this weapon's own chip key, so weapon 23
                // gets "weaponChip23" with the same count; other costs are copied unchanged.
                if (cost.Key == "weaponChip")
                {
					recastBaseCost.Add(new ObjectKeyCount("weaponChip" + id, cost.Count));
				}
				else
                {
					recastBaseCost.Add(cost);
				}
			}

			recastSkillCost = new List<ObjectKeyCount>();
			// Same rewrite as for the base cost, applied to the skill recast cost.
			foreach (var cost in recast.skillCost)
			{
				if (cost.Key == "weaponChip")
				{
					recastSkillCost.Add(new ObjectKeyCount("weaponChip" + id, cost.Count));
				}
				else
				{
					recastSkillCost.Add(cost);
				}
			}
		}
		
		aniName = DictionaryConvert.stringValue(config, "aniName");
		aniMax = DictionaryConvert.intValue(config, "aniMax");
		aniDelay = DictionaryConvert.floatValue(config, "aniDelay");

		_configs = new Dictionary<string, NSObject>();
		foreach (var subClassParameter in SubClassParameters)
		{
			object subClassConfig = null;
#pragma warning disable CS0618
			if (config.TryGetValue(subClassParameter.Key, out subClassConfig))
			{
				// The class named in SubClassParameters is created by name and then initialized
				// with the nested dictionary; keys that are absent produce no entry.
				var subConfig = SingletonData<DataUtils>.Instance.getObject<NSObject>(subClassParameter.Value);
				subConfig.initialize(subClassConfig.toDictionary());
				_configs[subClassParameter.Key] = subConfig;
			}
		}

		// The as casts give null both for a missing key and for an object of an unexpected type.
		anime = DictionaryConvert.objectValue(_configs, "weapon", (NSObject)null) as WeaponAnimeConfig;
		melee = DictionaryConvert.objectValue(_configs, "melee", (NSObject)null) as WeaponMeleeConfig;
		shoot = DictionaryConvert.objectValue(_configs, "shoot", (NSObject)null) as WeaponShootConfig;

		isPet = false;
		// isPet becomes true only when a "pet" key exists, in which case pet is parsed from it.
		if (config.ContainsKey("pet"))
		{
			pet = new PetConfig();
			pet.initialize(config["pet"].toDictionary());
			isPet = true;
		}
		// When no object config exists for ("weapon", id), updateValue returns at once, leaving
		// getString and simpleGetString null and dropChapterId 0.
		objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("weapon", id);
		// The list is created here because updateValue clears and refills it.
		getConfigs = new List<WeaponGetConfig>();
		updateValue();
#pragma warning restore CS0618
	}

    /// <summary>
    /// Builds the acquisition text: every chapter config adds its matching stages for this weapon
    /// to getConfigs, then the list is sorted and turned into strings.
    /// </summary>
    private void updateValue()
    {
		if(objectConfig == null)
        {
			return;
		}

		dropChapterId = 0;
		getConfigs.Clear();
		foreach (var it in DataHandler<ChapterDataHandler>.Instance.configRoot.chapterConfigs)
		{
			it.Value.checkWeaponGet(getConfigs, this.id);
		}

		// Sorts by chapter, then by stage; for example (2,5), (1,9), (1,3) becomes (1,3), (1,9),
		// (2,5).
		getConfigs.Sort((x, y) =>
		{
			int result = x.chapterId.CompareTo(y.chapterId);
			if (result == 0)
			{
				result = x.stageId.CompareTo(y.stageId);
			}
			return result;
		});

		// After sorting, the first entry is the earliest chapter, so entries (1,3) and (2,5) give
		// a short text for chapter 1 and dropChapterId 1.
		if (getConfigs.Count > 0)
		{
			var firstConn = getConfigs[0];
			simpleGetString = string.Format(Common.LocalizedStringForKey("可在第{0}章获得",true), firstConn.chapterId);
			dropChapterId = firstConn.chapterId;

			var sb = new System.Text.StringBuilder();
			// Writes one line per entry, so a chapter with several matching stages appears several
			// times; every chapter id needs an object config, because its Title is read without a
			// null check.
			foreach (var ele in getConfigs)
			{
				ChapterConfig chapterConfig = DataHandler<ChapterDataHandler>.Instance.configRoot.getChapterConfig(ele.chapterId);
				ObjectConfig config =
                ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(
                    "chapter", ele.chapterId);
				sb.AppendFormat(Common.LocalizedStringForKey("第{0}章 {1}",true), ele.chapterId, Common.LocalizedStringForKey(config.Title,true));
				sb.AppendLine();
			}
			getString = sb.ToString();
		}
		else
		{
            // With no chapter source, the text depends on whether the order data lists this
            // weapon's chip id; the four ids checked here get a different localized key from the
            // other chip weapons.
            if(DataHandler<OrderDataHandler>.Instance.configRoot.hasWeaponChipId(id))
            {
                if (id == 61 || id == 60 || id == 64 || id == 63)
                {
                    simpleGetString = Common.LocalizedStringForKey("通过日月神教后，换行可在佳佳辉兑换系统获得", true);
                }
                else
                {
                    simpleGetString = Common.LocalizedStringForKey("通过日月神教后，换行可在回收系统获得", true);
                }
            }
            else
            {
                simpleGetString = Common.LocalizedStringForKey("可在战中获得", true);
            }
            // On this path the full text and the short text are the same string.
            getString = simpleGetString;
		}
	}
}

/// <summary>
/// 武器配置根节点
/// </summary>
public class WeaponConfigRoot
{
	/// <summary>
	/// 默认武器配置
	/// </summary>
	public WeaponConfig defaultWeaponConfig { get; private set; }

	/// <summary>
	/// 武器升级配置
	/// </summary>
	public Dictionary<int, WeaponUpgradeConfig> upgradeConfigs { get; private set; }
	/// <summary>
	/// 武器配置集合
	/// </summary>
	public Dictionary<int, WeaponConfig> weaponConfigs { get; private set; }

	public Dictionary<int, List<WeaponConfig>> typeConfigs { get; private set; }

	/// <summary>
	/// 分解配置
	/// </summary>
	public Dictionary<int, WeaponResolveConfig> resolves { get; private set; }
	/// <summary>
	/// 刷新配置
	/// </summary>
	public Dictionary<int, WeaponRecastConfig> recasts { get; private set; }
	/// <summary>
	/// 技能配置
	/// </summary>
	public Dictionary<int, WeaponSkillConfig> skills { get; private set; }
	/// <summary>
	/// 子弹层次关系
	/// </summary>
	public List<UnitStackConfig> stackConfigs { get; private set; }

	/// <summary>
	/// The tables are built before any WeaponConfig, because each weapon constructor reads them
	/// through this root.
	/// </summary>
	public WeaponConfigRoot(Dictionary<string, object> parameters)
	{
		recasts = DictionaryConvert.objectDictValueByDict<WeaponRecastConfig>(parameters, "recast");
		resolves = DictionaryConvert.objectDictValueByDict<WeaponResolveConfig>(parameters, "resolve");
		skills = DictionaryConvert.objectDictValueByDict<WeaponSkillConfig>(parameters, "skill");
		upgradeConfigs = DictionaryConvert.objectDictValueByList<WeaponUpgradeConfig>(parameters, "upgradeConfig");

		var defaultConfig = DictionaryConvert.dictionaryValue(parameters, "default");
		// The default config uses id 0 and a null upgrade, and is kept outside weaponConfigs.
		defaultWeaponConfig = new WeaponConfig(0, defaultConfig, null, this);

		weaponConfigs = new Dictionary<int, WeaponConfig>();
		var configs = DictionaryConvert.dictionaryValue(parameters, "config");
		foreach (var configPair in configs)
		{
			// String keys are converted to int; if two keys convert to the same id, the later
			// entry overwrites the earlier one.
			var id = ObjectConvert.toInt(configPair.Key);
			var weaponConfig = new WeaponConfig(id, configPair.Value.toDictionary(), DictionaryConvert.objectValue(upgradeConfigs, id, (WeaponUpgradeConfig)null), this);
			weaponConfigs[weaponConfig.id] = weaponConfig;
		}

		// Groups the weapons by tier and leaves out discarded ones; each list follows the order in
		// which weaponConfigs is enumerated.
		typeConfigs = new Dictionary<int, List<WeaponConfig>>();
        foreach (var it in weaponConfigs)
        {
			if (it.Value.discard)
			{
				continue;
            }
			var type = it.Value.type;
			List<WeaponConfig> list = null;
			if(!typeConfigs.TryGetValue(type,out list))
            {
				list = new List<WeaponConfig>();
				typeConfigs[type] = list;
			}
			list.Add(it.Value);
        }

		// 子弹队列处理
		stackConfigs = new List<UnitStackConfig>();
        // Adds one UnitStackConfig per distinct (bulletClass, character) pair among weapons with a
        // shoot config, without checking discard; two weapons sharing "HeroBullet" and "12" add
        // one entry.
        foreach (var pair in weaponConfigs)
        {
            var config = pair.Value.shoot;
            if (config == null)
            {
                continue;
            }
            var index = stackConfigs.FindIndex(x => x.className == config.bulletClass && x.character == config.character);
            if (index.isNotFound())
            {
                stackConfigs.Add(new UnitStackConfig(config.bulletClass, config.character));
            }
        }
	}

	/// <summary>
	/// Returns null for an id that has no config.
	/// </summary>
	public WeaponConfig getWeaponConfig(int weaponId)
	{
		return DictionaryConvert.objectValue(weaponConfigs, weaponId, null);
	}
}

/// <summary>
/// A titled group of equipment rows for the UI; reset empties the rows but keeps the title and
/// type.
/// </summary>
public class WeaponEquipListData
{
	public string title;
	public WeaponequipType type;
	public List<WeaponEquipUIData> list = new List<WeaponEquipUIData>();

	public void reset()
	{
		list.Clear();
	}
}

public class WeaponEquipUIData
{
	public WeaponData weaponData;
	public IEquipment equipment;
	public WeaponequipType type;
	public bool hadEquipment => equipment != null;
	public bool hadWeaponData => weaponData != null;

	/// <summary>
	/// True only when weapon data is present, its equipType matches, and it can be unlocked.
	/// </summary>
	public bool checkEquipTypeAndUnlock(int equipType)
    {
		return hadWeaponData && weaponData.config.equipType == equipType && weaponData.canUnlock;
	}

	/// <summary>
	/// Returns the row to an empty title row so it can be reused.
	/// </summary>
	public void reset()
	{
		weaponData = null;
		equipment = null;
		type = WeaponequipType.Title;
	}
}

/// <summary>
/// 英雄武器技能状态数据
/// </summary>
public class HeroWeaponSkillStateData : UnitCacheData
{
	/// <summary>
	/// 技能数值
	/// </summary>
	public double value { get; private set; }

	/// <summary>
	/// Sets the state directly; getStateData uses it to create states, and WeaponUIData.saveValue
	/// uses it to overwrite the value.
	/// </summary>
	public void initialize(int id, double value = 0)
	{
		this.id = id;
		this.value = value;
	}

	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);

		id = DictionaryConvert.intValue(parameters, "id");
		value = DictionaryConvert.doubleValue(parameters, "value");
	}

	public override Dictionary<string, object> toCacheData()
	{
		// Writes the fields into cacheData before the base method returns that dictionary.
		cacheData["id"] = id;
		cacheData["value"] = value;

		return base.toCacheData();
	}
}

/// <summary>
/// 英雄武器技能数据
/// </summary>
public class HeroWeaponSkillData : UnitCacheData
{
	/// <summary>
	/// 技能状态
	/// </summary>
	public Dictionary<int, HeroWeaponSkillStateData> skillStates { get; private set; }

	/// <summary>
	/// Creates and stores a state with value 0 on first lookup, so even a plain read adds an entry
	/// that toCacheData will later save.
	/// </summary>
	public HeroWeaponSkillStateData getStateData(int skillId)
	{
		HeroWeaponSkillStateData stateData = null;
		if (!skillStates.TryGetValue(skillId, out stateData))
		{
			stateData = new HeroWeaponSkillStateData();
			stateData.initialize(skillId, 0);
			skillStates.Add(skillId, stateData);
		}

		return stateData;
	}

	/// <summary>
	/// Either this method or the dictionary initialize must run first, or skillStates is null when
	/// it is used.
	/// </summary>
	public void initialize(int id)
	{
		this.id = id;
		skillStates = new Dictionary<int, HeroWeaponSkillStateData>();
	}

	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);

		id = DictionaryConvert.intValue(parameters, "id");
		skillStates = DictionaryConvert.objectDictValueByList<HeroWeaponSkillStateData>(parameters, "states");
	}

	public override Dictionary<string, object> toCacheData()
	{
		cacheData["id"] = id;

		// Reuses the list already in cacheData, clearing and refilling it, so states are written
		// fresh on every save.
		var statesObj = DictionaryConvert.listValue(cacheData, "states");
		if (statesObj == null)
		{
			statesObj = new List<object>();
			cacheData["states"] = statesObj;
		}
		statesObj.Clear();

		foreach (var pair in skillStates)
		{
			statesObj.Add(pair.Value.toCacheData());
		}

		return base.toCacheData();
	}

}

/// <summary>
/// 英雄武器数据,(英雄使用某武器某技能的结果, 和技能数据是一样的)
/// </summary>
public class HeroWeaponData : UnitCacheData
{
	/// <summary>
	/// 技能集合
	/// </summary>
	public Dictionary<int, HeroWeaponSkillData> weaponSkills { get; private set; }

	/// <summary>
	/// Looks up the entry by equipType and creates it on demand, with equipType as its id.
	/// </summary>
	public HeroWeaponSkillData getSkillData(int equipType)
	{
		HeroWeaponSkillData skillData = null;
		if (!weaponSkills.TryGetValue(equipType, out skillData))
		{
			skillData = new HeroWeaponSkillData();
			skillData.initialize(equipType);
			weaponSkills.Add(equipType, skillData);
		}

		return skillData;
	}

	/// <summary>
	/// Creates the skill entry and the state entry if either is missing, then returns the state.
	/// </summary>
	public HeroWeaponSkillStateData getStateData(int key, int skillId)
	{
		var skillData = getSkillData(key);
		return skillData.getStateData(skillId);
	}


	public override void initialize()
	{
		base.initialize();

		// Starts with an empty map; the dictionary initialize replaces it with the saved skills.
		weaponSkills = new Dictionary<int, HeroWeaponSkillData>();
	}

	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);

		weaponSkills = DictionaryConvert.objectDictValueByList<HeroWeaponSkillData>(parameters, "skills");
	}

	public override Dictionary<string, object> toCacheData()
	{
		// Same reuse pattern as HeroWeaponSkillData: the "skills" list is cleared and refilled
		// from weaponSkills.
		var skillsObj = DictionaryConvert.listValue(cacheData, "skills");
		if (skillsObj == null)
		{
			skillsObj = new List<object>();
			cacheData["skills"] = skillsObj;
		}
		skillsObj.Clear();

		foreach (var pair in weaponSkills)
		{
			skillsObj.Add(pair.Value.toCacheData());
		}

		return base.toCacheData();
	}
}

/// <summary>
/// 展示使用的武器数据
/// </summary>
public class WeaponUIData
{
	public WeaponConfig config { get; private set; }
	public WeaponInstanceData instanceData { get; private set; }
	public HeroWeaponSkillData skillData { get; private set; }
	public Dictionary<int, WeaponEffectConfig> effects { get; private set; }
	public bool loadSaveData { get; private set; }

	public int currentCount { get; private set; }

	public int remainingCount
	{
		get
		{
			// Clamped at zero; a count of 5 with currentCount 2 gives 3, and without instance data
			// the result is 0.
			return instanceData != null ? Mathf.Max(0, instanceData.count - currentCount) : 0;
		}
	}

	public float healthRate => instanceData != null ? instanceData.health : 0;
	public float attackRate => instanceData != null ? instanceData.attack : 0;
	public float defense => instanceData != null ? instanceData.defense : 0;
	public int count => instanceData != null ? instanceData.count : 0;

	/// <summary>
	/// Always false without instance data, so a config-only wrapper is never used up.
	/// </summary>
	public bool over => instanceData != null && currentCount >= instanceData.count;

	public bool tryToUse { get; private set; }

	public double value(int skillId)
	{
		// Needs skillData to be set; the config-only constructor leaves it null. The lookup
		// creates a state with value 0 if none exists.
		return skillData.getStateData(skillId).value;
	}

	public void saveValue(int skillId, double value)
	{
		skillData.getStateData(skillId).initialize(skillId, value);
	}

	/// <summary>
	/// Returns the effect stored under the animation index, or null when there are no effects or no
	/// entry for that index.
	/// </summary>
	public WeaponEffectConfig effectByAniIndex(int aniIndex)
	{
		if (effects != null)
		{
			return DictionaryConvert.objectValue(effects, aniIndex, null);
		}

		return null;
	}

	/// <summary>
	/// weaponData must be non-null, because its config is read at once; the effects start as the
	/// weapon's own.
	/// </summary>
	public WeaponUIData(WeaponInstanceData weaponData, HeroWeaponSkillData skillData, bool tryToUse = false, bool loadSaveData = false)
	{
		config = weaponData.config;
		instanceData = weaponData;
		currentCount = 0;
		this.tryToUse = tryToUse;
		this.skillData = skillData;
		this.loadSaveData = loadSaveData;
		addWeaponEffect();
	}

	/// <summary>
	/// Display-only wrapper with no instance or skill data, so the stat properties return 0.
	/// </summary>
	public WeaponUIData(WeaponConfig weaponConfig)
	{
		config = weaponConfig;
		instanceData = null;
		currentCount = 0;
		tryToUse = false;
		addWeaponEffect();
	}

	/// <summary>
	/// Uses are counted only when the weapon is being tried; otherwise currentCount stays 0.
	/// </summary>
	public void addCurrentCount()
	{
		if (!tryToUse)
		{
			return;
		}
		currentCount++;
	}

	public void addWeaponEffect()
	{
		// Restores the weapon's configured effects; addSkillEffect replaces them with another map,
		// and the last call wins.
		this.effects = config.effects;
	}

	public void addSkillEffect(Dictionary<int, WeaponEffectConfig> effects)
	{
		this.effects = effects;
	}
}
