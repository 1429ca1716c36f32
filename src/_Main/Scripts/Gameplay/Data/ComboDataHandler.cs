/*
 * Loads combo.json as config and the "combo" table's user data into a ComboDataRoot built against
 * that config.
 */
using UnityEngine;

public class ComboDataHandler : DataHandler<ComboDataHandler>
{
    public ComboConfigRoot configRoot { get; private set; }

    public ComboDataRoot dataRoot { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "combo.json";
        _tableName = "combo";
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        configRoot = new ComboConfigRoot(_config);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        dataRoot = new ComboDataRoot();
        // The data is nested under a "combo" key inside the table and is written back to that same
        // key.
        dataRoot.reloadData(DictionaryConvert.dictionaryValue(_userData, "combo"), configRoot);
        _userData["combo"] = dataRoot.toCacheData();
    }

    public override void SaveCacheData()
    {
        dataRoot.toCacheData();
        base.SaveCacheData();
    }
}
