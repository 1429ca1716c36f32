/*
 * Describes one rolled accessory built on a base AccConfig: a chosen category, an equip-type
 * property, an effect roll and a set of book rolls. An instance is filled in one of three ways:
 * rebuilt from cached parameters by reloadDataByData, rolled at random from an AccData by
 * reloadDataByAccData, or rolled with a fixed property and full base values by
 * testReloadDataByAccData. toCacheData writes back exactly the keys reloadDataByData reads, so a
 * cached instance reloads to the same rolls. initialize must run before either rolling method,
 * because it creates the books list that they append to without clearing.
 */
using System.Collections.Generic;


public class AccInstanceConfig : UnitSimpleData<AccConfig>
{
    /// <summary>
    /// Localized stage names for keys 0 through 8, looked up by the base config id in title.
    /// </summary>
    private Dictionary<int, string> StageNames;

    /// <summary>
    /// Localized property names for equip types 0 through 2, used as the title prefix.
    /// </summary>
    private Dictionary<int, string> PropertyNames;


    public int category { get; private set; }

    public AccCategoryConfig categoryConfig { get; private set; }

    public int equipType { get; private set; }

    public AccConfig accConfig { get; private set; }

    public int equipIndex { get; private set; }

    public AccEffectPropertyConfig equipConfig { get; private set; }

    public UnitBaseConfig effect { get; private set; }

    public Dictionary<string, object> effectConfig { get; private set; }

    public List<AccInstanceBookConfig> books { get; private set; }

    public List<object> bookConfigs { get; private set; }


    /// <summary>
    /// Appends the accessory icon to the category url only when the category combines names.
    /// </summary>
    public string url { get { return categoryConfig.url + (categoryConfig.combineName ? accConfig.icon.ToString() : string.Empty); } }

    /// <summary>
    /// For a missing stage or property key, that part of the title is empty rather than failing.
    /// </summary>
    public string title { get { return (categoryConfig.combineName ? DictionaryConvert.objectValue<int, string>(PropertyNames, equipType, string.Empty) : string.Empty) + categoryConfig.name + "(" + DictionaryConvert.objectValue<int, string>(StageNames, config.id, "") + ")"; } }


    public AccInstanceConfig()
    {
        Dictionary<int, string> st_names = new Dictionary<int, string>();
        st_names.Add(0, Common.LocalizedStringForKey("普通", true));
        st_names.Add(1, Common.LocalizedStringForKey("精良", true));
        st_names.Add(2, Common.LocalizedStringForKey("精良高阶", true));
        st_names.Add(3, Common.LocalizedStringForKey("稀有", true));
        st_names.Add(4, Common.LocalizedStringForKey("稀有高阶", true));
        st_names.Add(5, Common.LocalizedStringForKey("史诗", true));
        st_names.Add(6, Common.LocalizedStringForKey("史诗高阶", true));
        st_names.Add(7, Common.LocalizedStringForKey("传奇", true));
        st_names.Add(8, Common.LocalizedStringForKey("传奇高阶", true));
        StageNames = st_names;

        Dictionary<int, string> pnames = new Dictionary<int, string>();
        pnames.Add(0, Common.LocalizedStringForKey("攻击", true));
        pnames.Add(1, Common.LocalizedStringForKey("防御", true));
        pnames.Add(2, Common.LocalizedStringForKey("生命", true));
        PropertyNames = pnames;
    }

    public override void initialize()
    {
        base.initialize();

        books = new List<AccInstanceBookConfig>();
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        // If keys are missing, category defaults to 1, and equipType and equipIndex default to 0.
        category = DictionaryConvert.intValue(parameters, "category", 1);
        categoryConfig = DataHandler<AccDataHandler>.Instance.configRoot.categorys[category];

        equipType = DictionaryConvert.intValue(parameters, "equipType", 0);
        accConfig = DataHandler<AccDataHandler>.Instance.configRoot.accs[equipType];
        equipIndex = DictionaryConvert.intValue(parameters, "equipIndex", 0);
        equipConfig = ListConvert.objectValue<AccEffectPropertyConfig>(config.effect.property, equipIndex);
        // An index that yields no entry falls back to the first property of the effect.
        if (equipConfig == null)
        {
            equipConfig = config.effect.property[0];
        }

        effectConfig = DictionaryConvert.dictionaryValue<string, object>(parameters, "effect");
        effect = new UnitBaseConfig(effectConfig, 3);

        bookConfigs = DictionaryConvert.listValue<string, object>(parameters, "book");
        foreach (object bookConfig in bookConfigs)
        {
            AccInstanceBookConfig instanceConfig = new AccInstanceBookConfig();
            instanceConfig.initialize(ObjectConvert.toDictionary(bookConfig));
            // A book whose bookId has no entry in seq uses the first sequence entry instead.
            instanceConfig.config = DictionaryConvert.objectValue<int, AccEffectBookSeqConfig>(config.effect.book.seq, instanceConfig.bookId, config.effect.book.sequence[0]);
            books.Add(instanceConfig);
        }
    }

    public void reloadDataByAccData(AccData accData)
    {
        config = accData.config;

        // Draws the category uniformly, but draws the property by weight.
        AccCategoryConfig categoryConfig = ListConvert.getRandomOne(config.categoryList);
        category = categoryConfig.id;
        this.categoryConfig = categoryConfig;

        var equipConfig = ListConvert.getRandomOneByWeight(config.effect.property);
        equipType = equipConfig.equipType;
        accConfig = DataHandler<AccDataHandler>.Instance.configRoot.accs[equipType];
        // The cached equipIndex is taken as the property's position, so reloadDataByData can find
        // the same entry again.
        equipIndex = config.effect.property.IndexOf(equipConfig);
        this.equipConfig = equipConfig;

        effectConfig = new Dictionary<string, object>();
        effectConfig["extra"] = equipConfig.extra;
        // The base roll is later scaled between the property's baseMin and baseMax in getEffect.
        effectConfig["base"] = FloatConvert.toCCRandom01();
        effect =  new UnitBaseConfig(effectConfig, 3);

        // Draws from a copy with removal, so no sequence entry appears twice; if the count is 3
        // but there are only 2 entries, the loop stops after 2 books.
        List<AccEffectBookSeqConfig> tempConfig = new List<AccEffectBookSeqConfig>(config.effect.book.sequence);
        bookConfigs = new List<object>();
        for (int i = 0; i < config.effect.book.count; i++)
        {
            if (tempConfig.Count == 0)
            {
                break;
            }

            var tempSepConfig = ListConvert.getRandomOneByRemove(tempConfig);
            var sepConfig = ListConvert.getRandomOneByWeight(tempSepConfig.addition);
            // These keys mirror what each book's initialize reads and what toCacheData stores
            // under "book".
            Dictionary<string, object> configData = new Dictionary<string, object>();
            configData["bookId"] = tempSepConfig.id;
            configData["base"] = FloatConvert.toCCRandom01();
            configData["extra"] = sepConfig.extra;
            configData["additionIndex"] = tempSepConfig.addition.IndexOf(sepConfig);
            bookConfigs.Add(configData);

            AccInstanceBookConfig instanceConfig = new AccInstanceBookConfig();
            instanceConfig.initialize(configData);
            instanceConfig.config = tempSepConfig;
            books.Add(instanceConfig);
        }
    }

    public void testReloadDataByAccData(AccData accData, AccEffectPropertyConfig property)
    {
        config = accData.config;

        AccCategoryConfig categoryConfig = ListConvert.getRandomOne(config.categoryList);
        category = categoryConfig.id;
        this.categoryConfig = categoryConfig;

        // If the given property is not in the effect's list, IndexOf leaves equipIndex at -1.
        var equipConfig = property;
        equipType = equipConfig.equipType;
        accConfig = DataHandler<AccDataHandler>.Instance.configRoot.accs[equipType];
        equipIndex = config.effect.property.IndexOf(equipConfig);
        this.equipConfig = equipConfig;

        effectConfig = new Dictionary<string, object>();
        effectConfig["extra"] = equipConfig.extra;
        // A fixed base of 1 makes getEffect start from baseMax.
        effectConfig["base"] = 1f;
        effect = new UnitBaseConfig(effectConfig, 3);

        List<AccEffectBookSeqConfig> tempConfig = new List<AccEffectBookSeqConfig>(config.effect.book.sequence);
        bookConfigs = new List<object>();
        for (int i = 0; i < config.effect.book.count; i++)
        {
            if (tempConfig.Count == 0)
            {
                break;
            }

            var tempSepConfig = ListConvert.getRandomOneByRemove(tempConfig);
            var sepConfig = ListConvert.getRandomOneByWeight(tempSepConfig.addition);
            Dictionary<string, object> configData = new Dictionary<string, object>();
            configData["bookId"] = tempSepConfig.id;
            configData["base"] = 1f;
            configData["extra"] = sepConfig.extra;
            configData["additionIndex"] = tempSepConfig.addition.IndexOf(sepConfig);
            bookConfigs.Add(configData);

            AccInstanceBookConfig instanceConfig = new AccInstanceBookConfig();
            instanceConfig.initialize(configData);
            instanceConfig.config = tempSepConfig;
            books.Add(instanceConfig);
        }
    }


    /// <summary>
    /// The base value is interpolated from the roll, then grows by extra times (0 + 1 + … +
    /// level-1). For example, with base 0.5, min 10, max 20 and extra 2, the start is 15, and level
    /// 3 adds 0, 2 and 4 to give 21. Levels 0 and 1 add nothing.
    /// </summary>
    public double getEffect(int level)
    {
        double value = effect.baseValue * (equipConfig.baseMax - equipConfig.baseMin) + equipConfig.baseMin;

        double extra = effect.firstExtraValue;
        for (int i = 1; i < level + 1; i++)
        {
            value = value + (i - 1) * extra;
        }

        return value;
    }

    public override Dictionary<string, object> toCacheData()
    {
        // These keys match the ones reloadDataByData reads back.
        cacheData["category"] = category;

        cacheData["equipType"] = equipType;
        cacheData["equipIndex"] = equipIndex;

        cacheData["effect"] = effectConfig;
        cacheData["book"] = bookConfigs;
        return base.toCacheData();
    }
}
