/*
 * After the base initialize, builds one UnitValueConfig per declared UnitValueType. Each instance
 * is created by reflection from the type's configClass and initialized from the sub-dictionary
 * under the type's key, using that type's cost and effect calculation modes. The results are
 * stored under the type key.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 可升级对象的配置：按types在配置中取各数值配置
/// </summary>
public abstract class UnitConfig : NSConfigObject
{
    /// <summary>
    /// 数值类型
    /// </summary>
    public abstract UnitValueType[] types { get; }

    /// <summary>
    /// 各数值配置，键为类型的key
    /// </summary>
    public Dictionary<string, UnitValueConfig> values { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        values = new Dictionary<string, UnitValueConfig>();
        foreach (UnitValueType type in types)
        {
            // If Type.GetType cannot resolve configClass it returns null, and CreateInstance then
            // throws.
            UnitValueConfig valueConfig = (UnitValueConfig)Activator.CreateInstance(Type.GetType(type.configClass));
            valueConfig.initialize(DictionaryConvert.dictionaryValue(parameters, type.key), type.costType, type.effectType);
            values[type.key] = valueConfig;
        }
    }
}
