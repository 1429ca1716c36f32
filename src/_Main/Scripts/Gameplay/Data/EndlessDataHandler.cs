/*
 * Loads endless.json into an EndlessChapterConfigRoot and the "endless" user table into an
 * EndlessChapterDataRoot built against that config.
 */
using UnityEngine;

public class EndlessDataHandler : DataHandler<EndlessDataHandler>
{
    public EndlessChapterConfigRoot configRoot { get; private set; }
    public EndlessChapterDataRoot dataRoot { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "endless.json";
        _tableName = "endless";
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        configRoot = new EndlessChapterConfigRoot(_config);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        dataRoot = new EndlessChapterDataRoot();
        // The whole table is the data, and it is replaced by the root's cache form for later
        // saves.
        dataRoot.reloadData(_userData, configRoot);
        _userData = dataRoot.toCacheData();
    }

    public override void SaveCacheData()
    {
        dataRoot.toCacheData();
        base.SaveCacheData();
    }
}
