/*
 * Reads the effect section: the list of property candidates, then a book config created here and
 * initialized from the "book" sub-dictionary.
 */
using System.Collections.Generic;

/// <summary>
/// 配饰效果配置：属性候选、书本加成
/// </summary>
public class AccEffectConfig : NSObject
{
    public List<AccEffectPropertyConfig> property { get; private set; }

    public AccEffectBookConfig book { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        property = DictionaryConvert.objectListValue<AccEffectPropertyConfig>(parameters, "property");
        book = new AccEffectBookConfig();
        book.initialize(DictionaryConvert.dictionaryValue(parameters, "book"));
    }
}
