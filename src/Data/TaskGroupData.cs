/*
 * Defines task status values and TaskRewardData, which pairs a reward config with a chosen object
 * id. prepareTask picks a random weapon chip id from the chapter's repeat reward list for
 * weaponChip rewards and then recomputes keyCount through updateValue.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class TaskStatus
{
	public const int Prepare = 0;
	public const int Begin = 1;
	public const int End = 2;
}

public class TaskRewardData : UnitSimpleData<TaskRewardConfig>
{
    public int id { get; private set; }

    public int objectId { get; private set; }

    public ObjectKeyCount keyCount { get; private set; }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        id = DictionaryConvert.intValue(parameters, "id");
        objectId = DictionaryConvert.intValue(parameters, "objectId");
    }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        id = config.id;
        objectId = 0;
    }

    protected override void updateValue()
    {
        base.updateValue();
        // A weaponChip reward gets a per-object key, so objectId 12 gives "weaponChip12" with the
        // config's count. Other rewards reuse the config's keyCount.
        if (config.key == "weaponChip")
            keyCount = new ObjectKeyCount("weaponChip" + objectId, config.keyCount.Count);
        else
            keyCount = config.keyCount;
    }

    public void prepareTask(ChapterData chapterData)
    {
        if (config.key == "weaponChip")
            objectId = ListConvert.getRandomOne(chapterData.config.repeatReward.weaponChipIds, false);
        else
            objectId = 0;
        // Recomputes keyCount right away, because it depends on the objectId just chosen.
        updateValue();
    }

    public override Dictionary<string, object> toCacheData()
    {
        cacheData["id"] = id;
        cacheData["objectId"] = objectId;
        return base.toCacheData();
    }
}
