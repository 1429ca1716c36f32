/*
 * Groups the rank state parts. Each part is loaded from and saved under its own key, and all share
 * one RankConfigRoot. Two upload records exist side by side, one for production builds and one for
 * the rest. uploadData picks between them with CommonConfig.IsProduction, so progress in one build
 * type stays apart from the other.
 */
using System.Collections.Generic;

public class RankDataRoot : UnitSimpleData<RankConfigRoot>
{
    public RankUploadData uploadData { get {
            if (!CommonConfig.IsProduction())
                return devUploadData;

            return proUploadData;
        } }
    protected RankUploadData devUploadData { get; private set; }
    protected RankUploadData proUploadData { get; private set; }

    public RankGetRewardData getReward { get; private set; }

    public RankRequestData requestData { get; private set; }

    public override void initialize()
    {
        base.initialize();

        devUploadData = new RankUploadData();
        proUploadData = new RankUploadData();
        getReward = new RankGetRewardData();
        requestData = new RankRequestData();
    }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();

        // Every part is reset from the same config, so a config reload clears both upload records
        // alike.
        devUploadData.reloadByConfig(config);
        proUploadData.reloadByConfig(config);
        getReward.reloadByConfig(config);
        requestData.reloadByConfig(config);
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        devUploadData.reloadByData(DictionaryConvert.dictionaryValue(parameters, "devUploadData"), config);
        // The production record lives under the key "uploadData", the same key toCacheData writes.
        proUploadData.reloadByData(DictionaryConvert.dictionaryValue(parameters, "uploadData"), config);
        getReward.reloadByData(DictionaryConvert.dictionaryValue(parameters, "getReward"), config);
        requestData.reloadByData(DictionaryConvert.dictionaryValue(parameters, "requestData"), config);
    }

    public override Dictionary<string, object> toCacheData()
    {
        cacheData["devUploadData"] = devUploadData.toCacheData();
        cacheData["uploadData"] = proUploadData.toCacheData();
        cacheData["getReward"] = getReward.toCacheData();
        cacheData["requestData"] = requestData.toCacheData();
        return base.toCacheData();
    }
}
