/*
 * Loads reward lists for stage adventures: each key under "config" becomes an integer id mapped to
 * its list of StageAdventureRewardConfig.
 */
using System.Collections.Generic;
using GameHTTP;

public class StageAdventureRewardDataHandler : DataHandler<StageAdventureRewardDataHandler>
{
    public Dictionary<int, List<StageAdventureRewardConfig>> configRoot { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "stageAdventureReward.json";

        configRoot = new Dictionary<int, List<StageAdventureRewardConfig>>();
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        Dictionary<string, object> config = DictionaryConvert.dictionaryValue(_config, "config");
        foreach (var item in config)
        {
            // Entries are assigned by key, so a reload replaces ids present in the new config and
            // leaves other ids already in configRoot.
            configRoot[ObjectConvert.toInt(item.Key)] = DictionaryConvert.objectListValue<StageAdventureRewardConfig>(config, item.Key);
        }
    }
}
