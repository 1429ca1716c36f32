/*
 * Loads chest.json into a ChestConfigRoot and the "chest" user table into a ChestDataRoot built
 * against that config, and saves red-point changes.
 */
using UnityEngine;

public class ChestDataHandler : DataHandler<ChestDataHandler>
{
    public ChestConfigRoot configRoot { get; private set; }
    public ChestDataRoot dataRoot { get; private set; }


    protected override void OnInit()
    {
        _configRelativeURL = "chest.json";
        _tableName = "chest";

    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        // This config root is filled through initialize rather than through its constructor.
        configRoot = new ChestConfigRoot();
        configRoot.initialize(_config);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        dataRoot = new ChestDataRoot();
        dataRoot.reloadData(_userData, configRoot);
        // _userData becomes the root's cache form, which the base save then writes.
        _userData = dataRoot.toCacheData();
    }

    #region RedPoint
    public void updateHadRedPoint(bool ret)
    {
        // The flag change is saved immediately.
        dataRoot.updateHadRedPoint(ret);
        SaveCacheData();
    }
    #endregion

    public override void SaveCacheData()
    {
        dataRoot.toCacheData();
        base.SaveCacheData();
    }
}
