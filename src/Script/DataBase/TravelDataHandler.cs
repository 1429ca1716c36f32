/*
 * Loads the travel config root, combining its own config with the travel-adventure config. It also
 * rebuilds a travel data root from the whole saved user table, then replaces that table with the
 * data root's cache form.
 */
using System.Collections.Generic;
using GameHTTP;

public class TravelDataHandler : DataHandler<TravelDataHandler>
{
    public TravelConfigRoot     configRoot{ get; private set; }
    public TravelDataRoot   dataRoot{ get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL  = "travel.json";
        _tableName          = "travel";
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        // Reads TravelAdventureDataHandler's config, so that handler must have loaded its config
        // before this one.
        Dictionary<string, object> adventureCfg = ConfigHandler<TravelAdventureDataHandler>.Instance.getTravelAdventureConfig();
        configRoot              = new TravelConfigRoot(_config, adventureCfg);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        dataRoot                = new TravelDataRoot();
        dataRoot.reloadData(_userData, configRoot);

        _userData               = dataRoot.toCacheData();
    }

    public override void SaveCacheData()
    {
        dataRoot.toCacheData();
        base.SaveCacheData();
    }
}
