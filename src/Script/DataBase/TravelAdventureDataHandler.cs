/*
 * Config-only handler for travel adventures: exposes the "config" section and, per travel id, the
 * "adventure" list under that id's string key.
 */
using System.Collections.Generic;
using GameHTTP;

public class TravelAdventureDataHandler : ConfigHandler<TravelAdventureDataHandler>
{
    protected override void OnInit()
    {
        _configRelativeURL  = "travelAdventure.json";
    }
    
    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
    }

    public Dictionary<string, object> getTravelAdventureConfig()
    {
        return DictionaryConvert.dictionaryValue(_config, "config");
    }

    public List<object> getTravelAdventureConfig(int travelId)
    {
        // Looks up config[travelId.ToString()]["adventure"], so travelId 3 reads key "3".
        return DictionaryConvert.listValue(DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(_config, "config"), travelId.ToString()), "adventure");
    }

}
