/// <summary>
/// 数值类型：配置中的键、消耗和效果的计算方式、配置类名与数据类名
/// </summary>
public class UnitValueType
{
    public string key { get; private set; }
    /// <summary>
    /// UnitCalculate modes that UnitConfig passes to UnitValueConfig.initialize for the cost and
    /// effect curves.
    /// </summary>
    public int costType { get; private set; }
    public int effectType { get; private set; }
    /// <summary>
    /// Resolved through Type.GetType by UnitConfig and UnitData, so these must be names that call
    /// can find.
    /// </summary>
    public string configClass { get; private set; }
    public string dataClass { get; private set; }

    public UnitValueType(string key, int costType, int effectType, string configClass, string dataClass)
    {
        this.key = key;
        this.costType = costType;
        this.effectType = effectType;
        this.configClass = configClass;
        this.dataClass = dataClass;
    }
}
