/*
 * Loads the pet config into a PetConfigRoot; user data loading and saving add nothing to the base
 * handler's steps, and no pet data root is kept here.
 */
using GameHTTP;

public class PetDataHandler : DataHandler<PetDataHandler>
{
    public PetConfigRoot configRoot { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "pet.json";
        _tableName         = "pet";
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        configRoot = new PetConfigRoot(_config);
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
