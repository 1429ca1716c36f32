/// <summary>
/// 音乐与音效名：即 Resources/sound 下的文件名（不含扩展名）
/// </summary>
public static class CommonDefine
{
    // 主界面背景音乐
    public const string EducationBGM = "education_bgm";
    // 按钮点击
    public const string ButtonClickSFX = "button_click";
    // 击中
    public const string HitSFX = "hit";
    // 刀剑击中
    public const string HitBySwordAndKnifeSFX = "hit_by_sword_and_knife";
    // 英雄攻击
    public const string HeroAttackSFX = "hero_attack";
    // 英雄连击
    public const string HeroAttackOverlaySFX = "hero_attack_overlay";
    // 英雄刀连击
    public const string HeroAttackOverlayByKnifeSFX = "hero_attack_overlay_by_knife";
    // 英雄剑连击
    public const string HeroAttackOverlayBySwordSFX = "hero_attack_overlay_by_sword";
    // 英雄重武器连击
    public const string HeroAttackOverlayThicknessSFX = "hero_attack_overlay_thickness";
    // 英雄死亡
    public const string HeroDieSFX = "hero_die";
    // 后退
    public const string RetreatSFX = "retreat";
    // 怪物攻击
    public const string MonsterAttackSFX = "monster_attack";
    // 布置陷阱
    public const string BuzhixianjingSFX = "buzhixianjing";
    // 陷阱爆炸
    public const string XianjingbaozhaSFX = "xianjingbaozha";
    // 蓄力一击
    public const string XuliyijiSFX = "xuliyiji";
    // 金钟罩出现
    public const string JinzhongzhaochuxianSFX = "jinzhongzhaochuxian";
    // 金钟罩被打
    public const string JinzhongzhaobeidaSFX = "jinzhongzhaobeida";
    // 东风剑法
    public const string DongfengjianfaSFX = "dongfengjianfa";
    // 方天画戟
    public const string FangtianhuajiSFX = "fangtianhuaji";
    // 金箍棒
    public const string JingubangSFX = "jingubang";
    // 巨浪刀法
    public const string JulangdaofaSFX = "julangdaofa";
    // 葵花宝典
    public const string KuihuabaodianSFX = "kuihuabaodian";
    // 镇山锤
    public const string ZhenShanChuiSFX = "zhenshanchui";
}
