/*
 * Loads enemy.json into an EnemyConfigRoot; the user-data and save overrides only defer to the
 * base class.
 */
using UnityEngine;

public class EnemyDataHandler : DataHandler<EnemyDataHandler>
{

    public EnemyConfigRoot configRoot { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "enemy.json";
    }

    protected override void   OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        configRoot = new EnemyConfigRoot(_config);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
    }

    public override void SaveCacheData()
    {
        base.SaveCacheData();
    }
}
