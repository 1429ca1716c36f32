/*
 * Fetches the player's pending leaderboard reward by Get: the period, the player's rank and level,
 * and the bonus items. RankRewardBounsObject translates each server item id into a local resource
 * key through a fixed table and keeps its count.
 */
using System.Collections.Generic;
using BestHTTP;

public class RankGetRewardObject : HttpObject<RankGetRewardResultObject>
{
    public override string url
    {
        get
        {
            return headUrl + "leaderboard/bonus";
        }
    }

    public override string tag
    {
        get
        {
            return RankHttp.GetReward;
        }
    }

    public override HTTPMethods httpMethods
    {
        get
        {
            return HTTPMethods.Get;
        }
    }

}


public class RankGetRewardResultObject : HttpResultObject
{
    public int period
    {
        get;
        private set;
    }

    public int no
    {
        get;
        private set;
    }

    public int level
    {
        get;
        private set;
    }

    public List<RankRewardBounsObject> bonus
    {
        get;
        private set;
    }
    public override void initialize()
    {
        base.initialize();
        // reload() clears and refills this list, so initialize() must run first.
        bonus = new List<RankRewardBounsObject>();
    }

    public override void reload(Dictionary<string, object> parameters)
    {
        base.reload(parameters);
        Dictionary<string, object> dataDic = DictionaryConvert.dictionaryValue(parameters, "data", null);
        // A reply without "data" keeps the previous values.
        if (dataDic == null)
        {
            return;
        }
        period = DictionaryConvert.intValue(dataDic, "period", 0);
        no = DictionaryConvert.intValue(dataDic, "no", 0);
        level = DictionaryConvert.intValue(dataDic, "level", 0);
        bonus.Clear();
        List<object> levelsList = DictionaryConvert.listValue(dataDic, "bonus", null);
        if (levelsList != null)
        {
            foreach (var i in levelsList)
            {
                Dictionary<string, object>  dic = ObjectConvert.toDictionary(i, null);
                bonus.Add(new RankRewardBounsObject(dic));
            }
        }
    }
}

public class RankRewardBounsObject
{
    /// <summary>
    /// Maps server item ids to local keys. For example, "iron" becomes "resourceIron" and "honor"
    /// stays "honor".
    /// </summary>
    private static Dictionary<string, string> KeyValues = new Dictionary<string, string>
    {
        { "honor","honor" },
        { "iron","resourceIron" },
        { "key1","resourceKey1" },
        { "key2","resourceKey2" },
    };

    public string itemId
    {
        get;
        private set;
    }

    public int count
    {
        get;
        private set;
    }

    public RankRewardBounsObject(Dictionary<string, object> parameters)
    {
        // "item_id" is read as a string and looked up in KeyValues, with null as the fallback for
        // ids not in the table.
        itemId = DictionaryConvert.objectValue(KeyValues, DictionaryConvert.stringValue(parameters, "item_id", null), null);
        count = DictionaryConvert.intValue(parameters, "count", 0);
    }
}
