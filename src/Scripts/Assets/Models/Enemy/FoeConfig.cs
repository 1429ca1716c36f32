/*
 * Builds a foe's full config from one parameter dictionary keyed by foe id. The basic stats are
 * read first, because their category config chooses the concrete move and attack classes and adds
 * extra state names. Move and attack entries are found by scanning every key and sorting it into
 * normal or rage tables by stage and, for attacks, by index. The stage 1 move and the stage 1,
 * index 1 attack become the fallbacks the getters return for a missing stage or index. The other
 * sub-configs come from fixed keys, with rage read only when present.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoeConfig : NSConfigObject
{
    public FoeBasicConfig basic { get; private set; }

    public Dictionary<int, FoeMoveConfig> moveConfigs { get; private set; }
    public Dictionary<int, Dictionary<int, FoeAttackConfig>> attackConfigs { get; private set; }
    public Dictionary<int, FoeMoveConfig> rageMoveConfigs { get; private set; }
    public Dictionary<int, Dictionary<int, FoeAttackConfig>> rageAttackConfigs { get; private set; }

    public Dictionary<int, FoeShieldConfig> shieldConfigs { get; private set; }

    public FoeDeathConfig death { get; private set; }
    public FoeSpineConfig spine { get; private set; }
    public FoeHurtConfig hurt { get; private set; }
    public FoeCounterConfig counter { get; private set; }
    public FoeRageConfig rage { get; private set; }

    public FoeMoveConfig moveConfig { get; private set; }
    public FoeAttackConfig attackConfig { get; private set; }
    public string[] stateTypes { get; private set; }

    static string[] StateTypes = new string[]{
        "FoePrepare",
        "FoeMove",
        "FoeAttack",
        "FoeTransform",
        "FoeRetransform",
        "FoeDeath",
        "FoeStun",
        "FoeHitBack",
        "FoeHitFly",
        "FoeHurt",
        "FoeRagePrepare",
        "FoeRageOver"
    };
       
    public override void initialize(string key, Dictionary<string, object> parameters)
    {
        base.initialize(key, parameters);
        // The foe id is the dictionary key converted to int.
        this.id = ObjectConvert.toInt(key);
        this.basic = new FoeBasicConfig();
        // basic must be initialized before the move and attack scans, because they read
        // basic.categoryConfig to map keys to class names.
        this.basic.initialize(DictionaryConvert.dictionaryValue(parameters, "basic"));

        this.moveConfigs = new Dictionary<int, FoeMoveConfig>();
        this.rageMoveConfigs = new Dictionary<int, FoeMoveConfig>();
        this.initializeMoveConfig<FoeMoveConfig>(parameters, "move", "FoeMoveConfig", this.moveConfigs, this.rageMoveConfigs);

        this.attackConfigs = new Dictionary<int, Dictionary<int, FoeAttackConfig>>();
        this.rageAttackConfigs = new Dictionary<int, Dictionary<int, FoeAttackConfig>>();
        // FoeMeleeAttackConfig is the default class, so an attack key with no category mapping
        // becomes a melee config.
        this.initializeAttackConfig<FoeAttackConfig>(parameters, "attack", "FoeMeleeAttackConfig", this.attackConfigs, this.rageAttackConfigs);

        this.moveConfig = DictionaryConvert.objectValue<int, FoeMoveConfig>(this.moveConfigs, 1, null);
        // The fallback attack is the stage 1, index 1 entry; the warnings below report when it or
        // the stage 1 move is null.
        this.attackConfig = DictionaryConvert.objectValue<int, FoeAttackConfig>(DictionaryConvert.objectValue<int, Dictionary<int, FoeAttackConfig>>(this.attackConfigs, 1, null), 1, null);

        if(this.moveConfig == null){
            Debug.LogWarning(string.Format("enemy id:{0}.move is null", this.id));
        }
        if(this.attackConfig == null){
            Debug.LogWarning(string.Format("enemy id:{0}.attack is null", this.id));
        }

        // Shield configs are keyed by stage, as getShieldConfig reads them.
        this.shieldConfigs = DictionaryConvert.objectDictValueByDict<FoeShieldConfig>(parameters, "shield");

        this.death = new FoeDeathConfig();
        this.death.initialize(DictionaryConvert.dictionaryValue(parameters, "death"));

        this.spine = new FoeSpineConfig();
        this.spine.initialize(DictionaryConvert.dictionaryValue(parameters, "spine"));

        this.hurt = new FoeHurtConfig();
        this.hurt.initialize(DictionaryConvert.dictionaryValue(parameters, "hurt"));

        this.counter = new FoeCounterConfig();
        this.counter.initialize(DictionaryConvert.dictionaryValue(parameters, "counter"));

        // rage stays null when the foe has no "rage" entry, so it must be checked before use.
        Dictionary<string, object> rageParameters = DictionaryConvert.dictionaryValue(parameters, "rage");
        if(rageParameters != null)
        {
            this.rage = new FoeRageConfig();
            this.rage.initialize(rageParameters);
        }

        // With no category states the shared static array is reused, so its elements must not be
        // changed. Otherwise a new array appends each category state after the base ones: 12 base
        // states plus 2 category states give 14.
        if(this.basic.categoryConfig.State.Count == 0)
        {
            this.stateTypes = FoeConfig.StateTypes;
        }
        else
        {
            List<string> states = new List<string>(FoeConfig.StateTypes);
            foreach(KeyValuePair<string, string> kvp in this.basic.categoryConfig.State)
            {
                states.Add(kvp.Value);
            }
            this.stateTypes = states.ToArray();
        }
    }

    //Private
    private void initializeMoveConfig<T>(Dictionary<string, object> parameters, 
        string key, string defaultClass,
        Dictionary<int, T> config, Dictionary<int, T> rageConfig) where T : NSObject
    {
        foreach (KeyValuePair<string, object> kvp in parameters)
        {
            // Any key ending in the key string counts, such as "move", "stage2move" and
            // "ragestage2move".
            if (kvp.Key.EndsWith(key))
            {
                Dictionary<int, T> tempConfig = config;
                string tempKey = kvp.Key;
                // A "rage" prefix sends the entry to the rage table and is removed before the
                // stage is parsed.
                if (kvp.Key.StartsWith("rage"))
                {
                    tempConfig = rageConfig;
                    tempKey = kvp.Key.Replace("rage", string.Empty);
                }

                int stage = 1;
                if (tempKey != key)
                {
                    // For example, "stage2move" loses "move" and then "stage", which leaves "2"
                    // and gives stage 2.
                    stage = ObjectConvert.toInt(tempKey.Replace(key, string.Empty).Replace("stage", string.Empty));
                }
                // The class is chosen by the key without its rage prefix, falling back to
                // defaultClass, so the normal and rage entries of a stage get the same class.
                string className = MapFieldConvert.objectValue<string, string>(this.basic.categoryConfig.Config, tempKey, defaultClass);
                T moveConfig = SingletonData<DataUtils>.Instance.getObject<T>(className);
                moveConfig.initialize(ObjectConvert.toDictionary(kvp.Value));
                // Keys that resolve to the same stage, such as "move" and "stage1move", overwrite
                // each other in dictionary enumeration order.
                tempConfig[stage] = moveConfig;
            }
        }
    }

    private void initializeAttackConfig<T>(Dictionary<string, object> parameters, 
        string key, string defaultClass,
        Dictionary<int, Dictionary<int, T>> configs, Dictionary<int, Dictionary<int, T>> rageConfigs) where T : NSObject
    {
        foreach (KeyValuePair<string, object> kvp in parameters)
        {
            // Any key containing the key string is taken, such as "attack2", "stage2attack" or
            // "stage2attack3".
            if (kvp.Key.Contains(key) || kvp.Key == key)
            {
                Dictionary<int, Dictionary<int, T>> tempConfigs = configs;
                string tempKey = kvp.Key;
                if (kvp.Key.StartsWith("rage"))
                {
                    tempConfigs = rageConfigs;
                    tempKey = kvp.Key.Replace("rage", string.Empty);
                }

                int stage = 1;
                int index = 1;
                if (tempKey != key)
                {
                    Debug.Log("initializeAttackConfig.key:" + tempKey);
                    // "attack2" gives stage 1, index 2; "stage2attack" gives stage 2, index 1;
                    // "stage2attack3" becomes "2,3", which gives stage 2, index 3.
                    if (tempKey.StartsWith(key))
                    {
                        index = ObjectConvert.toInt(tempKey.Replace(key, string.Empty));
                    }
                    else if (tempKey.EndsWith(key))
                    {
                        stage = ObjectConvert.toInt(tempKey.Replace("stage", string.Empty).Replace(key, string.Empty));
                    }
                    else
                    {
                        string[] parts = tempKey.Replace("stage", string.Empty).Replace(key, ",").Split(',');
                        stage = ObjectConvert.toInt(parts[0]);
                        index = ObjectConvert.toInt(parts[1]);
                    }
                }
                Dictionary<int, T> tempConfig = null;
                // Creates the stage's index table the first time that stage appears.
                if (tempConfigs.TryGetValue(stage, out tempConfig) == false)
                {
                    tempConfig = new Dictionary<int, T>();
                    tempConfigs[stage] = tempConfig;
                }
                string className = MapFieldConvert.objectValue<string, string>(this.basic.categoryConfig.Config, tempKey, defaultClass);
                T attackConfig = SingletonData<DataUtils>.Instance.getObject<T>(className);
                attackConfig.initialize(ObjectConvert.toDictionary(kvp.Value));
                tempConfig[index] = attackConfig;
                tempConfigs[stage] = tempConfig;
            }
        }
    }

    //Public
    public FoeMoveConfig getMoveConfig(int stage, bool isRage)
    {
        Dictionary<int, FoeMoveConfig> configs = isRage ? this.rageMoveConfigs : this.moveConfigs;
        FoeMoveConfig config = null;
        if (configs.TryGetValue(stage, out config) == true)
        {
            return config;
        }
        // A missing stage falls back to the normal stage 1 move, even for a rage lookup.
        return this.moveConfig;
    }

    public FoeAttackConfig getAttackConfig(int stage, int index, bool isRage)
    {
        Dictionary<int, Dictionary<int, FoeAttackConfig>> tempConfigs = isRage ? this.rageAttackConfigs : this.attackConfigs;
        Dictionary<int, FoeAttackConfig> indexConfig = null;
        if (tempConfigs.TryGetValue(stage, out indexConfig) == false)
        {
            // A missing stage or index falls back to the normal stage 1, index 1 attack, even when
            // isRage is true.
            return this.attackConfig;
        }
        FoeAttackConfig config = null;
        if (indexConfig.TryGetValue(index, out config) == false)
        {
            return this.attackConfig;
        }
        return config;
    }

    public string getStateType(int stage, string key, string defaultStateType, int index = 0)
    {
        // Stage 1 uses the bare key, and other stages are prefixed: stage 3 with key "Move" gives
        // "stage3Move". With index 2, "stage3Move2" is tried first, then "stage3Move", then
        // defaultStateType.
        string tempKey = stage == 1 ? key : string.Format("stage{0}{1}", stage, key);
        if (index > 0)
        {
            string stateType = MapFieldConvert.objectValue<string, string>(this.basic.categoryConfig.State, tempKey + index, null);
            if (stateType != null)
            {
                return stateType;
            }
        }

        return MapFieldConvert.objectValue<string, string>(this.basic.categoryConfig.State, tempKey, defaultStateType);
    }

    public FoeShieldConfig getShieldConfig(int stage)
    {
        FoeShieldConfig config = null;
        // TryGetValue leaves config null on a miss, so a stage without a shield returns null.
        this.shieldConfigs.TryGetValue(stage, out config);
        return config;
    }
}
