/*
 * Loads the wave config named wave.json into configRoot; user-data loading and saving only pass
 * through to the base handler.
 */
using UnityEngine;



/// <summary>
/// 波次数据管理
/// </summary>
public class WaveDataHandler : DataHandler<WaveDataHandler>
{
    public WaveConfigRoot configRoot { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "wave.json";
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        // configRoot is built from _config after the base call has handled the text asset, so that
        // call must stay first.
        configRoot = new WaveConfigRoot(_config);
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
