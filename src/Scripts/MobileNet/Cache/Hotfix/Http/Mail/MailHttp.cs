/*
 * Handles mail requests. MailGetHttpObject fetches the player's mail list by Get, with the
 * identity fields in the query string, and MailClaimHttpObject posts the ids of the mails to
 * claim. MailGetHttpResultObject parses "data.mails" into MailGetResultMailObject entries sorted
 * by ascending id, each with a title, content and reward items. The MailHttp constants serve as
 * request tags and log prefixes.
 */
using System;
using System.Collections.Generic;
using BestHTTP;

public class MailHttp
{
    public const string GetMail = "getMail";
    public const string ClaimMail = "claimMail";
}

public class MailGetHttpObject : HttpObject<MailGetHttpResultObject>
{
    public override string url
    {
        get
        {
            return headUrl + "leaderboard/mails";
        }
    }

    public override string tag
    {
        get
        {
            return MailHttp.GetMail;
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


public class MailGetHttpResultObject : HttpResultObject
{
    public List<MailGetResultMailObject> mails
    {
        get;
        private set;
    }

    public override void initialize()
    {
        base.initialize();
        // reload() clears and refills this list, so initialize() must run first.
        mails = new List<MailGetResultMailObject>();
    }

    public override void reload(Dictionary<string, object> parameters)
    {
        base.reload(parameters);
        Dictionary<string, object> dataDic = DictionaryConvert.dictionaryValue(parameters, "data", null);
        // A reply without "data" keeps the previous mail list.
        if (dataDic == null)
        {
            return;
        }
        mails.Clear();
        List<object> mailsList = DictionaryConvert.listValue(dataDic, "mails", null);
        if (mailsList != null)
        {
            foreach (var i in mailsList)
            {
                mails.Add(new MailGetResultMailObject(ObjectConvert.toDictionary(i,null)));
            }
        }
        // Sorted ascending by id, so ids 7, 3 and 5 become 3, 5, 7.
        mails.Sort((x, y) =>
        {
            return x.id.CompareTo(y.id);
        });
    }
}

public class MailGetResultMailObject
{
    public int id
    {
        get;
        private set;
    }

    public string title
    {
        get;
        private set;
    }

    public string content
    {
        get;
        private set;
    }

    public List<RankRewardBounsObject> bonus
    {
        get;
        private set;
    }

    public MailGetResultMailObject(Dictionary<string, object> parameters)
    {
        id = DictionaryConvert.intValue(parameters, "id", 0);
        title = DictionaryConvert.stringValue(parameters, "title", null);
        content = DictionaryConvert.stringValue(parameters, "content", null);
        bonus = new List<RankRewardBounsObject>();
        // Each bonus entry's item_id goes through RankRewardBounsObject's key table, with null as
        // the fallback for ids not in it.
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

public class MailClaimHttpObject : HttpObject<MailClaimHttpResultObject>
{
    public override string url
    {
        get
        {
            return headUrl + "leaderboard/mails/ack";
        }
    }

    public override string tag
    {
        get
        {
            return MailHttp.ClaimMail;
        }
    }

    public override bool isQuery
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Call after initialize(). Because isQuery is false, the body holds only "baseInfo" and
    /// "data": {"ids": [...]}, with the list placed as passed.
    /// </summary>
    public void request(List<int> ids)
    {
        Dictionary<string, object> dataDic = new Dictionary<string, object>();
        dataDic["ids"] = ids;

        postDatas["data"] = dataDic;
        post();
    }
}

/// <summary>
/// Claim replies carry only the common status and message.
/// </summary>
public class MailClaimHttpResultObject : HttpResultObject
{
}
