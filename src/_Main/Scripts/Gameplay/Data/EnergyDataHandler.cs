/*
 * Loads energy.json as an EnergyConfig and the "energy" table's user data into an EnergyData built
 * against that config.
 */
using UnityEngine;

public class EnergyDataHandler : DataHandler<EnergyDataHandler>
{
    public EnergyData energyData { get; private set; }
    public EnergyConfig energyConfig { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "energy.json";
        _tableName = "energy";
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        // The config is read from an "energy" key inside the file, not from the file root.
        energyConfig = new EnergyConfig(DictionaryConvert.dictionaryValue(_config, "energy"));
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        energyData = new EnergyData();
        // Needs energyConfig, so config must load first. The result is written back under the same
        // nested key.
        energyData.reloadData(DictionaryConvert.dictionaryValue(_userData, "energy"), energyConfig);
        _userData["energy"] = energyData.toCacheData();
    }

    public override void SaveCacheData()
    {
        energyData.toCacheData();
        base.SaveCacheData();
    }
}
