/*
 * Loads ads config from ads.json and ads user data from the ads table into config and data roots.
 * Unlike the account handler, it hands the whole user-data dictionary to the data root and
 * replaces it with the root's cache form. configRoot must be loaded first.
 */
using UnityEngine;
using Google.Protobuf;

public class AdsDataHandler : DataHandler<AdsDataHandler>
{
    public AdsConfigRoot configRoot
    {
        get;
        private set;
    }

    public AdsDataRoot dataRoot
    {
        get;
        private set;
    }

    protected override void OnInit()
    {
        _configRelativeURL = "ads.json";
        _tableName = "ads";
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        configRoot = new AdsConfigRoot(_config);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        dataRoot = new AdsDataRoot();
        dataRoot.reloadData(_userData, configRoot);
        _userData = dataRoot.toCacheData();
    }

    public override void SaveCacheData()
    {
        dataRoot.toCacheData();
        base.SaveCacheData();
    }
}
