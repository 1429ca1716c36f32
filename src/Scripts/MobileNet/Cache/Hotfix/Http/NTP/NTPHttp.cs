/*
 * Asks the server for its current time by Get, with a 3-second timeout. initializeInfo() is
 * emptied, so the request goes to the bare endpoint with no identity query string. NTPResultObject
 * reads "data.time" as an int.
 */
using BestHTTP;
using System.Collections.Generic;

public class NTPHttp
{
    public const string NTPTime = "NTPTime";
}

public class NTPHttpObject : HttpObject<NTPResultObject>
{
    public override string url
    {
        get
        {
            return headUrl + "leaderboard/time";
        }
    }

    public override string tag
    {
        get
        {
            return NTPHttp.NTPTime;
        }
    }

    public override HTTPMethods httpMethods
    {
        get
        {
            return HTTPMethods.Get;
        }
    }

    public override int timeOut
    {
        get
        {
            return 3;
        }
    }

    /// <summary>
    /// Leaves urlString equal to url and postDatas without "baseInfo".
    /// </summary>
    protected override void initializeInfo()
    {
    }

}

public class NTPResultObject : HttpResultObject
{
    public int time
    {
        get;
        private set;
    }

    public override void reload(Dictionary<string, object> parameters)
    {
        base.reload(parameters);
        Dictionary<string, object> dataDic = DictionaryConvert.dictionaryValue(parameters, "data", null);
        // Without "data", the previous time is kept.
        if (dataDic == null)
        {
            return;
        }
        time = DictionaryConvert.intValue(dataDic, "time", 0);
    }
}
