/*
 * Config objects for chests, built from parsed dictionaries: ChestConfigRoot reads a "config" list
 * into ChestConfig entries keyed by id and a "drop" list into ChestDropConfig entries. Each
 * ChestConfig carries weighted reward groups, a free-open rule and a cost list. Each drop config
 * carries weighted ChestDropWeightConfig entries that roll a count between a min and a max. Every
 * class fills its properties in initialize after calling the base initialize, so an instance is
 * usable only once initialize has run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chest ids that ChestConfigRoot uses to pick the small and middle chest configs out of
/// chestConfigs.
/// </summary>
public class ChestId
{
    public const int Small     = 1;
    public const int Middle    = 2;
}

public class ChestConfig : NSConfigObject
{
    public string title                                         { get; private set; }
    public List<ChestWeightConfig> weight                       { get; private set; }
    public ChestFreeConfig free                                 { get; private set; }
    public List<ObjectKeyCount> cost                            { get; private set; }
    /// <summary>
    /// Reads id with 0 as the fallback, the nested "free" dictionary into a ChestFreeConfig, and
    /// each "cost" list entry into an ObjectKeyCount. Because cost starts as a new empty list, a
    /// config without costs ends with zero entries.
    /// </summary>
    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        id = DictionaryConvert.intValue(parameters, "id", 0);
        this.title = DictionaryConvert.stringValue(parameters, "title");
        this.weight = DictionaryConvert.objectListValue<ChestWeightConfig>(parameters, "weight");
        this.free = new ChestFreeConfig(DictionaryConvert.dictionaryValue<string, object>(parameters, "free"));
        this.cost = new List<ObjectKeyCount>();
        foreach(var value1 in DictionaryConvert.listValue(parameters, "cost"))
        {
            this.cost.Add(new ObjectKeyCount(ObjectConvert.toDictionary(value1)));
        }
    }
}

/// <summary>
/// One weighted reward group, whose ids list is read from the "id" key.
/// </summary>
public class ChestWeightConfig : NSWeightObject
{
    public List<int> ids { get; private set; }
    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.ids = DictionaryConvert.intListValue(parameters, "id");
    }
}

public class ChestDropWeightConfig : NSWeightObject
{
    public int  type { get; private set; }
    public int  minCount { get; private set; }
    public int  maxCount { get; private set; }
    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.type = DictionaryConvert.intValue(parameters, "type", 0);
        // min and max sit inside a nested "count" dictionary, and each falls back to 0.
        Dictionary<string, object> countP = DictionaryConvert.dictionaryValue(parameters, "count");
        this.minCount = DictionaryConvert.intValue(countP, "min", 0);
        this.maxCount = DictionaryConvert.intValue(countP, "max", 0);
    }
    /// <summary>
    /// Passes the span size maxCount-minCount+1 to the random index helper and shifts the result by
    /// minCount. For min 2 and max 5, the span is 4 and the offset is 2.
    /// </summary>
    public int getCount()
    {
        return IntConvert.toCCRandomIndex(this.maxCount-this.minCount+1) + this.minCount;
    }
}

public class ChestDropConfig : NSConfigObject
{
    public string objType { get; private set; }
    public List<ChestDropWeightConfig> weight { get; private set; }
    public List<int> count { get; private set; }
    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        id = DictionaryConvert.intValue(parameters, "id", 0);
        this.objType = DictionaryConvert.stringValue(parameters, "objType");
        this.weight = DictionaryConvert.objectListValue<ChestDropWeightConfig>(parameters, "weight");
        this.count = DictionaryConvert.intListValue(parameters, "count");
    }
}

public class ChestConfigRoot : NSConfigObject
{
    public Dictionary<int, ChestConfig> chestConfigs            { get; private set; }
    public List<ChestConfig> chestList                          { get; private set; }
    public Dictionary<int, ChestDropConfig> chestDropConfigs    { get; private set; }


    /// <summary>
    /// Indexes chestConfigs directly, so it throws KeyNotFoundException if no chest with id 1 was
    /// loaded. middleChestConfig does the same for id 2.
    /// </summary>
    public ChestConfig smallChestConfig {
        get
        {
            return this.chestConfigs[ChestId.Small];
        }
    }
    public ChestConfig middleChestConfig
    {
        get
        {
            return this.chestConfigs[ChestId.Middle];
        }
    }
        
    /// <summary>
    /// Looks up the drop config by id, passing null as the fallback value.
    /// </summary>
    public ChestDropConfig getDropConfig(int id)
    {
        return DictionaryConvert.objectValue<int, ChestDropConfig>(this.chestDropConfigs, id, null);
    }
    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.chestConfigs = DictionaryConvert.objectDictValueByList<ChestConfig>(parameters, "config");
        this.chestDropConfigs = DictionaryConvert.objectDictValueByList<ChestDropConfig>(parameters, "drop");
    }
}
