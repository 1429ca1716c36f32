/*
 * Reads a foe's basic stats and behaviour flags from a parameter dictionary, using a default for
 * each absent key. It caches string forms of the category and character ids and links the foe to
 * its category config held by FoeCategoryDataHandler. FoeTargetType names the int values Near (0)
 * and Hero (1). The base initializer runs first, and every property stays unset until initialize
 * is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class FoeTargetType {
    public const int Near = 0;
    public const int Hero = 1;
}

public class FoeBasicConfig : NSConfigObject
{
    public int category { get; private set; }
    public int target { get; private set; }
    public string className { get; private set; }
    public int character { get; private set; }
    public Vector2 size { get; private set; }
    public double health { get; private set; }
    public double attack { get; private set; }
    public double defense { get; private set; }
    public bool ignoreContactFoe { get; private set; }
    public bool unstunned { get; private set; }
    public bool unhitback { get; private set; }
    public bool unhitfly { get; private set; }
    public string categoryString { get; private set; }
    public string characterString { get; private set; }
    public FoeCategoryConfig categoryConfig { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.category = DictionaryConvert.intValue(parameters, "category", 0);
        this.target = DictionaryConvert.intValue(parameters, "target", 0);
        // An absent class name falls back to "NormalEnemy".
        this.className = DictionaryConvert.stringValue(parameters, "class", "NormalEnemy");
        this.character = DictionaryConvert.intValue(parameters, "character", 0);
        this.size = DictionaryConvert.vector2ListValue(parameters, "size");
        this.health = DictionaryConvert.doubleValue(parameters, "health", 0);
        this.attack = DictionaryConvert.doubleValue(parameters, "attack", 0);
        // Defense defaults to 1 rather than 0 when absent, unlike health and attack.
        this.defense = DictionaryConvert.doubleValue(parameters, "defense", 1);
        this.ignoreContactFoe = DictionaryConvert.boolValue(parameters, "ignoreContactFoe", false);
        this.unstunned = DictionaryConvert.boolValue(parameters, "unstunned", false);
        this.unhitback = DictionaryConvert.boolValue(parameters, "unhitback", false);
        this.unhitfly = DictionaryConvert.boolValue(parameters, "unhitfly", false);
        this.categoryString = this.category.ToString();
        this.characterString = this.character.ToString();
        // Looks up the category config by category id and yields null when there is no entry.
        // FoeConfig reads this object's State and Config maps, so a foe's category must exist for
        // the foe to load.
        this.categoryConfig = MapFieldConvert.objectValue<int, FoeCategoryConfig>(DataHandler<FoeCategoryDataHandler>.Instance.configRoot.Config, this.category, null);
    }
}
