/*
 * Fetches the leaderboard reward rules by Get and parses them into rank bands, each with a start
 * level, end level and bonus list. initialize() first loads the rules from the local rank config,
 * so resultObj holds rules before any request completes. A successful reply then replaces them,
 * with bands kept in descending order of startNo.
 */
using System;
using System.Collections.Generic;
using BestHTTP;

public class RankGetRuleObject : HttpObject<RankGetRuleResultObject>
{
    public override string url
    {
        get
        {
            return headUrl + "leaderboard/rules";
        }
    }

    public override string tag
    {
        get
        {
            return RankHttp.GetRule;
        }
    }

    public override HTTPMethods httpMethods
    {
        get
        {
            return HTTPMethods.Get;
        }
    }

    public override void initialize()
    {
        base.initialize();
        // The config's "reward" section is wrapped under "data" so local and server data go
        // through the same reload() path. The wrapper has no "status" key.
        resultObj.reload(new Dictionary<string, object>
        {
            {"data",DictionaryConvert.dictionaryValue( DataHandler<RankDataHandler>.Instance.configRoot.config,"reward",null) }
        });
    }
}


public class RankGetRuleResultObject : HttpResultObject
{
    public int period
    {
        get;
        private set;
    }

    public List<RankGetRuleResultRuleObject> rules
    {
        get;
        private set;
    }

    public override void initialize()
    {
        base.initialize();
        rules = new List<RankGetRuleResultRuleObject>();
    }

    public override void reload(Dictionary<string, object> parameters)
    {
        base.reload(parameters);
        Dictionary<string, object> dataDic = DictionaryConvert.dictionaryValue(parameters, "data", null);
        // A reply without "data" keeps the previous period and rules.
        if (dataDic == null)
        {
            return;
        }
        period = DictionaryConvert.intValue(dataDic, "period", 0);
        rules.Clear();
        List<object> levelsList = DictionaryConvert.listValue(dataDic, "rule", null);
        if (levelsList != null)
        {
            foreach (var i in levelsList)
            {
                rules.Add(new RankGetRuleResultRuleObject(ObjectConvert.toDictionary(i, null)));
            }
        }
        // Multiplying by -1 reverses the order, so start levels 1, 11 and 51 come out as 51, 11,
        // 1.
        rules.Sort((x, y) =>
        {
            return x.startNo.CompareTo(y.startNo) * -1;
        });
    }
}

/// <summary>
/// One band of the reward table, built from "start_level", "end_level" and its "bonus" entries.
/// </summary>
public class RankGetRuleResultRuleObject
{
    public int startNo
    {
        get;
        private set;
    }

    public int endNo
    {
        get;
        private set;
    }

    public List<RankRewardBounsObject> bonus
    {
        get;
        private set;
    }

    public RankGetRuleResultRuleObject(Dictionary<string, object> parameters)
    {
        startNo = DictionaryConvert.intValue(parameters, "start_level", 0);
        endNo = DictionaryConvert.intValue(parameters, "end_level", 0);
        bonus = new List<RankRewardBounsObject>();
        List<object> levelsList = DictionaryConvert.listValue(parameters, "bonus", null);
        if (levelsList != null)
        {
            foreach (var i in levelsList)
            {
                bonus.Add(new RankRewardBounsObject(ObjectConvert.toDictionary(i, null)));
            }
        }
    }
}
