/// <summary>
/// Holds label constants in three classes: reward sources, statistics keys and cost sources, each
/// named by the comment beside its class. Every member is const, so the values are compiled into
/// the code that reads them, and the classes carry no state or logic and need no instance.
/// </summary>
public class EduRewardSource // 资源获得来源
{
    public const string Normal = "奖励获得";
    public const string Chapter = "章节获得";
    public const string Endless = "无尽模式获得";
    public const string Chest1 = "银宝箱获得"; // 银宝箱
    public const string Chest2 = "黄金宝箱获得"; // 金宝箱
    public const string Offine = "离线奖励获得"; // 离线奖励
    public const string DaGeOrder = "大哥订单获得"; // 大哥订单
    public const string DaShuOrder = "达叔订单获得"; // 达叔订单
    public const string ZhazhahuiOrder = "佳佳辉订单获得"; // 佳佳辉订单
    public const string Shop = "商店获得"; // 商店
    public const string StageAdventure = "关卡奇遇获得"; // 章节奇遇
    public const string TravelReward = "历练获得"; //历练获得奖励
    public const string TravelAdventure = "历练奇遇获得"; //历练奇遇
    public const string Mission = "任务获得"; //任务
    public const string Rank = "排行榜获得"; //排行榜
    public const string Mail = "邮件获得"; //邮件
    public const string Task = "奇遇任务获得";
    public const string GetEnergyByPassChapter = "通关奖励能量";
    public const string CustomKey1 = "第一章前10关能量补贴"; 
    public const string BreakAcc = "分解配饰";
    public const string BreakWeapon = "分解装备";
    public const string GetByAd = "激励视频广告获得";
    public const string Guide = "内功引导补贴";
    public const string Skill = "顺手牵羊技能获得";
}

/// <summary>
/// Mixes string keys with int codes, and several int members share values, so each int only means
/// something within its own small group.
/// </summary>
public class EduStatisticalKey // 统计类型
{
    public const string Endless = "无尽模式";
    public const string Chapter = "关卡模式";
    public const string Energy = "能量";
    public const string Gold = "金币";
    public const string Gem = "宝石";
    public const string Iron = "玄铁";
    public const string Contribution = "悟性";
    public const string Honor = "荣誉值";
    public const string GoodEvil = "善恶值";
    public const string Key = "钥匙";
    public const string Coahuilite = "陨铁";
    /// <summary>
    /// Dage, Dashu and Dashu1 take 1, 2 and 3 as distinct values.
    /// </summary>
    public const int Dage = 1;
    public const int Dashu = 2;
    public const int Dashu1 = 3;
    /// <summary>
    /// DashuCost1 and DashuCost2 reuse 1 and 2, the same values as Dage and Dashu, so compare them
    /// only with other cost values.
    /// </summary>
    public const int DashuCost1 = 1;
    public const int DashuCost2 = 2;

    /// <summary>
    /// These result codes are strings, so they match text such as "20000" and not the integer
    /// 20000.
    /// </summary>
    public const string SuccCode = "20000";
    public const string FailCode = "-3";
    public const string StageRecord = "关卡记录";
    public const int EndlessId = 1000;
}

/// <summary>
/// Counterpart of EduRewardSource for spending. Chest1, Chest2, the three order members,
/// StageAdventure and Task share names with reward members but hold different text, so the class
/// name decides which label is used.
/// </summary>
public class EduCostSource // 消耗来源
{
    public const string Chest1 = "银宝箱消耗"; // 银宝箱
    public const string Chest2 = "黄金宝消耗"; // 金宝箱
    public const string DaGeOrder = "大哥订单消耗"; // 大哥订单
    public const string DaShuOrder = "达叔订单消耗"; // 达叔订单
    public const string ZhazhahuiOrder = "佳佳辉订单消耗"; // 佳佳辉订单
    public const string LearnMarital = "参悟内功"; // 参悟内功
    public const string UpgradeMarital = "内功升级"; // 内功升级
    public const string UnlockWeapon = "解锁装备"; // 解锁装备
    public const string UpgradeWeapon = "装备升级"; // 武器升级
    public const string UpgradeAcc = "配饰升级"; // 配饰升级
    public const string StageAdventure = "关卡奇遇中消耗"; // 关卡奇遇
    public const string RecastWeaponBase = "重铸武器属性"; // 重铸武器属性
    public const string RecastWeaponSkill = "重铸武器能力"; // 重铸武器能力
    public const string Task = "奇遇任务花费";
}
