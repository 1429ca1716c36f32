/*
 * Loads the order table: the config root is built from the parsed config, then the data root is
 * rebuilt from saved user data against that config.
 */
using GameHTTP;

public class OrderDataHandler : DataHandler<OrderDataHandler>
{
    public OrderConfigRoot configRoot { get; private set; }
    public OrderDataRoot dataRoot { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL          = "order.json";
        _tableName                  = "order";
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        configRoot = new OrderConfigRoot();
        configRoot.initialize(_config); 
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        dataRoot = new OrderDataRoot();
        dataRoot.reloadData(_userData, configRoot);

        // Replaces the whole cached table with the data root's cache form, so only what dataRoot
        // writes is kept.
        _userData = dataRoot.toCacheData();
    }
    
    public override void SaveCacheData()
    {
        dataRoot.toCacheData();
        base.SaveCacheData();        
    }
}
