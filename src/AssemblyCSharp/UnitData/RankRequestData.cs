/*
 * Stores the level, level time and number last passed to updateLevel. They persist through
 * toCacheData and reloadDataByData, and a config reload resets all three to 0.
 */
using System.Collections.Generic;

public class RankRequestData : UnitSimpleData<RankConfigRoot>
{
    public int level { get; private set; }
    public int levelTime { get; private set; }
    public int no { get; private set; }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();

        level = 0;
        levelTime = 0;
        no = 0;
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        level = DictionaryConvert.intValue(parameters, "level");
        levelTime = DictionaryConvert.intValue(parameters, "levelTime");
        no = DictionaryConvert.intValue(parameters, "no");
    }

    public override Dictionary<string, object> toCacheData()
    {
        cacheData["level"] = level;
        cacheData["levelTime"] = levelTime;
        cacheData["no"] = no;
        return base.toCacheData();
    }

    /// <summary>
    /// Overwrites all three values together, with no comparison to the stored ones.
    /// </summary>
    public void updateLevel(int level,int levelTime,int no)
    {
        this.level = level;
        this.levelTime = levelTime;
        this.no = no;
    }
}
