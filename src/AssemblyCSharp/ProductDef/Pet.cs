/*
 * Loads pet configs. PetConfig reads only an id on top of its base fields, and PetConfigRoot
 * builds an int-keyed dictionary of them from the "pet" list.
 */
using System.Collections.Generic;

public class PetConfig : NSConfigObject
{
    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        id = DictionaryConvert.intValue(parameters, "id");
    }   
}

public class PetConfigRoot
{
    public Dictionary<int, PetConfig> pets { get; private set; }

    /// <summary>
    /// Leaves pets null.
    /// </summary>
    public PetConfigRoot()
    {

    }

    public PetConfigRoot(Dictionary<string, object> parameters)
    {
        pets = DictionaryConvert.objectDictValueByList<PetConfig>(parameters, "pet");
    }
}
