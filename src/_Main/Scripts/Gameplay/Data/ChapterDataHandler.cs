/*
 * Loads chapter.json as config and the "chapter" user table into a ChapterDataRoot that is built
 * against that config.
 */
using UnityEngine;

public class ChapterDataHandler : DataHandler<ChapterDataHandler>
{
    public ChapterConfigRoot configRoot { get; private set; }
    public ChapterDataRoot dataRoot { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "chapter.json";
        _tableName = "chapter";
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        configRoot = new ChapterConfigRoot(_config);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        dataRoot = new ChapterDataRoot();
        // reloadData needs configRoot, so the config must be loaded before user data. _userData is
        // then replaced with the root's cache form, which the base save writes.
        dataRoot.reloadData(_userData, configRoot);
        _userData = dataRoot.toCacheData();
    }

    public override void SaveCacheData()
    {
        dataRoot.toCacheData();
        base.SaveCacheData();
    }
}
