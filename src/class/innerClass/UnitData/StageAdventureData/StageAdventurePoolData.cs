/*
 * Tracks one adventure pool's progress: a running pick count and the ids picked in the current
 * cycle. The state is built fresh from config or restored from saved data, and written back by
 * toCacheData.
 */
using System.Collections.Generic;

public class StageAdventurePoolData : UnitSimpleData<StageAdventurePoolConfig>
{
    public int id { get; private set; }

    public int selectIndex { get; private set; }
    public List<int> adventures { get; private set; }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        id = config.Id;
        selectIndex = 0;
        adventures = new List<int>();
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        id = DictionaryConvert.intValue(parameters, "id", 0);
        selectIndex = DictionaryConvert.intValue(parameters, "selectIndex", 0);
        adventures = DictionaryConvert.intListValue(parameters, "adventures");
    }

    public void addAdventure(StageAdventureConfig config)
    {
        // selectIndex keeps counting across cycles, while the id list empties once it holds as
        // many ids as the config lists; with 3 entries it clears on the third add and selectIndex
        // reaches 3.
        selectIndex ++;
        adventures.Add(config.Id);
        if (adventures.Count >= this.config.Adventure.Count)
        {
            adventures.Clear();
        }
    }

    public override Dictionary<string, object> toCacheData()
    {
        // Keys match those read in reloadDataByData, so a saved pool reloads the same.
        cacheData["id"] = id;
        cacheData["selectIndex"] = selectIndex;
        cacheData["adventures"] = adventures;
        return base.toCacheData();
    }
}
