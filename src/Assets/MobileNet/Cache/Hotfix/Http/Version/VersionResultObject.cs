/*
 * Keeps the reply's "data" object as verDatas, alongside the common status and message. null is
 * passed as the fallback when "data" is absent.
 */
using System.Collections.Generic;

public class VersionResultObject : HttpResultObject
{
    public Dictionary<string, object> verDatas;
    public override void initialize()
    {
        base.initialize();
    }
    
    public override void reload(Dictionary<string, object> parameters)
    {
        base.reload(parameters);

        verDatas = DictionaryConvert.dictionaryValue(parameters, "data", null);
    }
}
