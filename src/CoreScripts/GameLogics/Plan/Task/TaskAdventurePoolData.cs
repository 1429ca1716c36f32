/*
 * Holds one adventure pool's state: a selected index and a list of adventure ids. Config reload
 * resets these values, data reload restores them, and toCacheData writes them back under the same
 * keys.
 */
using System.Collections.Generic;

public class TaskAdventurePoolData : UnitSimpleData<TaskAdventurePoolConfig>
{
    public int id { get; private set; }
    public int selectIndex { get; private set; }
    public List<int> adventures { get; private set; }

    /// <summary>
    /// A pool built from config starts at index 0 with an empty adventure list.
    /// </summary>
    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();

        selectIndex = 0;
        adventures = new List<int>();
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        // These three keys match the keys toCacheData writes, so saving and then reloading gives
        // back the same values.
        id = DictionaryConvert.intValue(parameters, "id");
        selectIndex = DictionaryConvert.intValue(parameters, "selectIndex");
        adventures = DictionaryConvert.intListValue(parameters, "adventures");
    }

    public TaskAdventureConfig getTaskAdventureConfig()
    {
        return null;
    }

    private void addAdventure(TaskAdventureConfig config)
    {
        
    }

    public override Dictionary<string, object> toCacheData()
    {
        cacheData["id"] = id;
        cacheData["selectIndex"] = selectIndex;
        cacheData["adventures"] = adventures;
        return base.toCacheData();
    }
}
