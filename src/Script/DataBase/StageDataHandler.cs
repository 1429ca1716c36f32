/*
 * Loads the stage config root and a stage data root built from the whole saved user table, then
 * replaces that table with the data root's cache form; saves run that conversion again before the
 * base save.
 */
using GameHTTP;

public class StageDataHandler : DataHandler<StageDataHandler>
{
    public StageConfigRoot configRoot { get; private set; }
    public StageDataRoot dataRoot { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "stage.json";
        _tableName = "stage";
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        configRoot = new StageConfigRoot(_config);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        dataRoot = new StageDataRoot();
        dataRoot.reloadData(_userData, configRoot);

        _userData = dataRoot.toCacheData();
    }

    public override void SaveCacheData()
    {
        dataRoot.toCacheData();
        base.SaveCacheData();
    }
}
