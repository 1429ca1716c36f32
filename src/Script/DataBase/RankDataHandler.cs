/*
 * Loads the rank config root and a rank data root built from the "rank" entry of the saved user
 * data.
 */
using GameHTTP;

public class RankDataHandler : DataHandler<RankDataHandler>
{
    public RankConfigRoot configRoot { get; private set; }
    public RankDataRoot dataRoot { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "rank.json";
        _tableName = "rank";
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        configRoot = new RankConfigRoot(_config);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        dataRoot = new RankDataRoot();
        dataRoot.reloadData(DictionaryConvert.dictionaryValue(_userData, "rank"), configRoot);

        // Writes back only under "rank", so other keys in the cached user table stay as they were.
        _userData["rank"] = dataRoot.toCacheData();
    }

    public override void SaveCacheData()
    {
        dataRoot.toCacheData();

        base.SaveCacheData();
    }
}
