/*
 * Builds a stage config for every entry of the "config" sub-dictionary, keyed by stage id, and
 * looks them up by id.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageConfigRoot
{
    public Dictionary<string, StageConfig> stageConfigs;

    /// <summary>
    /// Leaves stageConfigs null.
    /// </summary>
    public StageConfigRoot()
    {
        
    }

    public StageConfigRoot(Dictionary<string, object> config)
    {
        stageConfigs = new Dictionary<string, StageConfig>();
        foreach(var kvp in DictionaryConvert.dictionaryValue(config, "config"))
        {
            StageConfig stageConfig = new StageConfig(kvp.Key, ObjectConvert.toDictionary(kvp.Value));
            stageConfigs[stageConfig.id] = stageConfig;
        }
    }

    public StageConfig getStageConfig(string stageId)
    {
        // Passes null as the default value for the stage id lookup.
        return DictionaryConvert.objectValue(stageConfigs, stageId, default(StageConfig));
    }
}
