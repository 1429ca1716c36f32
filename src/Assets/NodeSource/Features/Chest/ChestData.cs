/*
 * Runtime state of one chest: its id, a Ready or Locked status and a free-open counter. It is
 * filled from a ChestConfig alone or from saved data plus that config, and toCacheData writes it
 * back.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestStatus
{
    public const int Locked     = 0;
    public const int Ready      = 1;
}
public class ChestData : UnitSimpleData<ChestConfig>
{
    public int id                                       { get; private set; }
    public int status                                   { get; private set; }
    public ChestFreeData freeData                       { get; private set; }
    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        this.id = this.config.id;
        // A chest built from config alone starts Ready, while saved data without a status falls
        // back to 0, which is Locked.
        this.status = ChestStatus.Ready;
        this.reloadFreeData(null);
    }
    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        this.id = DictionaryConvert.intValue(parameters, "id", 0);
        this.status = DictionaryConvert.intValue(parameters, "status", 0);
        this.reloadFreeData(parameters);
    }
    private void reloadFreeData(Dictionary<string, object> parameters)
    {
        // A new ChestFreeData is made on every reload, so handlers attached to the old one's
        // onChangeCountEvent are not carried over.
        this.freeData = new ChestFreeData();
        this.freeData.reloadData(DictionaryConvert.dictionaryValue(parameters, "free"), this.config.free);
    }
    protected override void updateValue()
    {
        base.updateValue();
    }
    public bool updateByNtpTime(int ntpTime)
    {
        return this.freeData.updateTimeObject.updateByNtpTime(ntpTime);
    }

    /// <summary>
    /// Picks one reward group from config.weight by weight and leaves the chest's status and free
    /// counter unchanged.
    /// </summary>
    public ChestWeightConfig open() {
        return ListConvert.getRandomOneByWeight(this.config.weight);
    }
    public override Dictionary<string, object> toCacheData()
    {
        this.cacheData["id"] = this.id;
        this.cacheData["status"] = this.status;
        this.cacheData["free"] = this.freeData.toCacheData();
        return base.toCacheData();
    }
}
