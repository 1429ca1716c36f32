/*
 * Loads account config from acc.json and account user data from the acc table into config and data
 * roots. OnLoadUserData passes configRoot along, so the config must load first. The account record
 * is read from, and written back under, the acc key of the user data.
 */
using UnityEngine;
using Google.Protobuf;

public class AccDataHandler : DataHandler<AccDataHandler>
{
    public AccConfigRoot configRoot
    {
        get;
        private set;
    }

    public AccDataRoot dataRoot
    {
        get;
        private set;
    }

    protected override void OnInit()
    {
        _configRelativeURL = "acc.json";
        _tableName = "acc";
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        configRoot = new AccConfigRoot(_config);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        dataRoot = new AccDataRoot();
        var accountData = DictionaryConvert.dictionaryValue(_userData, "acc", null);
        dataRoot.reloadData(accountData, configRoot);
        _userData["acc"] = dataRoot.toCacheData();
    }

    public override void SaveCacheData()
    {
        dataRoot.toCacheData();
        base.SaveCacheData();
    }
}
