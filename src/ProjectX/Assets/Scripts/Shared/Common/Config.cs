/// <summary>
/// 旧版本的配置常量
/// </summary>
public static class Config
{
    /// <summary>
    /// 护盾类型
    /// </summary>
    public static class ShieldType
    {
        public const EnemyShieldType none = EnemyShieldType.None;
    }
}
