/*
 * Fetches the leaderboard by Get and parses it. The result holds the period, its deadline, the
 * player's own rank, level and level time, and the ranked players sorted by ascending rank number.
 * initialize() adds the board type to the request, on top of the identity parameters from the base
 * class.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using UnityEngine;

public class RankRequestDataObject : HttpObject<RankRequestDataResultObject>
{
    public override string url
    {
        get
        {
            return headUrl + "leaderboard/board";
        }
    }

    public override string tag
    {
        get
        {
            return RankHttp.RequestData;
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
        // The branch follows httpMethods. Since this class returns Get, the query-string branch
        // runs; N is set only in the Post branch.
        if (httpMethods == HTTPMethods.Post)
        {
            query["type"] = "topN";
            query["N"] = 100;
        }
        else if (httpMethods == HTTPMethods.Get)
        {
            // Starts with "&" because the base initializeInfo() has already opened the query
            // string with "?", giving "...&os=android&type=topN".
            urlString += string.Format("&type={0}", "topN");
        }
    }
}

public class RankRequestDataResultObject : HttpResultObject
{
    public int deadline
    {
        get;
        private set;
    }

    public int period
    {
        get;
        private set;
    }

    public int currentNo
    {
        get;
        private set;
    }

    public int currentLevel
    {
        get;
        private set;
    }

    public int currentLevelTime
    {
        get;
        private set;
    }

    public List<RankRequestResultPeopleObject> list
    {
        get;
        private set;
    }

    public override void initialize()
    {
        base.initialize();
        // reload() clears and refills this list, so initialize() must run first.
        list = new List<RankRequestResultPeopleObject>();
    }

    public override void reload(Dictionary<string, object> parameters)
    {
        base.reload(parameters);
        // A reply without "data" keeps all previous values and the list.
        Dictionary<string, object> dataDic = DictionaryConvert.dictionaryValue(parameters, "data", null);
        if (dataDic == null)
        {
            return;
        }
        deadline = DictionaryConvert.intValue(dataDic, "deadline", 0);
        period = DictionaryConvert.intValue(dataDic, "period", 0);
        currentNo = DictionaryConvert.intValue(dataDic, "current_no", 0);
        currentLevel = DictionaryConvert.intValue(dataDic, "current_level", 0);
        // The server's "current_time" field is stored as currentLevelTime.
        currentLevelTime = DictionaryConvert.intValue(dataDic, "current_time", 0);
        list.Clear();
        List<object> rankList = DictionaryConvert.listValue(dataDic, "list", null);
        if (rankList != null)
        {
            foreach (var i in rankList)
            {
                list.Add(new RankRequestResultPeopleObject(ObjectConvert.toDictionary(i, null)));
            }
        }
        // Sorted ascending by no, so rank numbers 3, 1 and 2 become 1, 2, 3.
        list.Sort((x, y) =>
        {
            return x.no.CompareTo(y.no);
        });
    }
}

/// <summary>
/// One row of the board. Missing numeric fields are read with 0 as the fallback and missing strings
/// with null.
/// </summary>
public class RankRequestResultPeopleObject
{
    public int no
    {
        get;
        private set;
    }

    public string userId
    {
        get;
        private set;
    }

    public int userAvatarId
    {
        get;
        private set;
    }

    public string userName
    {
        get;
        private set;
    }

    public int level
    {
        get;
        private set;
    }

    public int levelTime
    {
        get;
        private set;
    }

    public RankRequestResultPeopleObject(Dictionary<string, object> parameters)
    {
        no = DictionaryConvert.intValue(parameters, "no", 0);
        userId = DictionaryConvert.stringValue(parameters, "user_id", null);
        userAvatarId = DictionaryConvert.intValue(parameters, "user_avatar_id", 0);
        userName = DictionaryConvert.stringValue(parameters, "user_name", null);
        level = DictionaryConvert.intValue(parameters, "level", 0);
        levelTime = DictionaryConvert.intValue(parameters, "level_time", 0);
    }
}
