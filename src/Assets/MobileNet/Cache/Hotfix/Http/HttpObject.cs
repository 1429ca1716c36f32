/*
 * Base class for the game's JSON HTTP calls. A subclass overrides properties to pick the endpoint,
 * method, tag and timeout; the caller runs initialize() and then request(), and the reply is
 * parsed into a result object of type T. initialize() creates a fresh result object and copies url
 * into urlString. It then lets initializeInfo() attach the identity fields, either as a "baseInfo"
 * body section for Post or as a query string for Get. post() sends postDatas as a UTF-8 JSON body,
 * and onPostFinished() raises either requestSuccEvent or requestFailEvent.
 */
using System;
using BestHTTP;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
/// <summary>
/// Handler for a request's outcome. It receives the request object itself, so listeners can read
/// resultObj, responseText or warnResultString.
/// </summary>
public delegate void OnHttpObjectAction<T>(T httpObj);


/// <summary>
/// The new() constraint lets initialize() build a fresh T on every run.
/// </summary>
public class HttpObject<T> where T : HttpResultObject, new()
{
    public bool active = false;
    //base url
    public string headUrl
    {
        get
        {
            // CommonConfig.IsProduction() chooses between the test and production API roots.
            // Subclasses prepend this root to their endpoint path.
            if(!CommonConfig.IsProduction())
                return "https://test.game-api.example/api/";
            return "https://game-api.example/api/";
        }
    }
    //url
    public virtual string url
    {
        get
        {
            // Empty here, and every subclass in these files overrides it. initialize() reads it to
            // seed urlString.
            return string.Empty;
        }
    }

    /// <summary>
    /// The address actually sent: url as it was at initialize() time, plus whatever
    /// initializeInfo() or a subclass appends.
    /// </summary>
    public string urlString
    {
        get;
        protected set;
    }

    //Http tag
    public virtual string tag
    {
        get
        {
            // Used as the BestHTTP request tag and as the prefix of log and warning messages. The
            // Rank, Mail and NTP subclasses return constants from RankHttp, MailHttp and NTPHttp.
            return string.Empty;
        }
    }


    /// <summary>
    /// Read only on the Post path. When true, an empty "query" object is added to the body for
    /// subclasses to fill.
    /// </summary>
    public virtual bool isQuery
    {
        get
        {
            return true;
        }
    }

    public virtual HTTPMethods httpMethods
    {
        get
        {
            return HTTPMethods.Post;
        }
    }

    public int customId
    {
        get
        {
            return 1080001;
        }
    }

    public int appId
    {
        get
        {
            return 10001;
        }
    }

    public virtual int timeOut
    {
        get
        {
            // Seconds. post() turns this into a TimeSpan, so 60 gives a one-minute limit.
            return 60;
        }
    }

    /// <summary>
    /// Root of the JSON body. This class fills "baseInfo" and "query"; subclasses add "data" before
    /// calling post().
    /// </summary>
    public Dictionary<string, object> postDatas
    {
        get;
        private set;
    }

    /// <summary>
    /// Assigned only on the Post path of initializeInfo(), so it is not set for Get requests.
    /// </summary>
    public Dictionary<string, object> baseInfo
    {
        get;
        private set;
    }

    public Dictionary<string, object> query
    {
        get;
        private set;
    }

    /// <summary>
    /// Recreated by every initialize() and filled by reload() when a 200 reply with a body arrives.
    /// </summary>
    public T resultObj
    {
        get;
        private set;
    }

    public event OnHttpObjectAction<HttpObject<T>> requestSuccEvent;

    public event OnHttpObjectAction<HttpObject<T>> requestFailEvent;

    /// <summary>
    /// The last failure reason built in onPostFinished(). initialize() resets it to empty.
    /// </summary>
    public string warnResultString
    {
        get;
        protected set;
    }

    public string responseText
    {
        get;
        protected set;
    }

    /// <summary>
    /// Must run before request() or post(), because it creates postDatas and urlString, which
    /// post() reads. Running it again discards the previous result and body. urlString is copied
    /// from url before initializeInfo() runs, because the Get branch appends to it.
    /// </summary>
    public virtual void initialize()
    {
        resultObj = new T();
        resultObj.initialize();
        urlString = url;
        active = true;

        warnResultString = string.Empty;
        responseText = string.Empty;
        postDatas = new Dictionary<string, object>();
        initializeInfo();
    }

    protected virtual void initializeInfo()
    {
        // For Post, the identity fields go into the body under "baseInfo". For Get, they are
        // appended to urlString, so ".../leaderboard/mails" becomes
        // "...mails?customer_id=1080001&appid=10001&userid=<id>&device_id=<id>&imei=<imei>&os=android".
        if (httpMethods == HTTPMethods.Post)
        {
            baseInfo = new Dictionary<string, object>();
            baseInfo["customer_id"] = customId;
            baseInfo["appid"] = appId;
            baseInfo["device_id"] = DataHandler<UserBaseDataHandler>.Instance.deviceId;
            baseInfo["imei"] = DataHandler<UserBaseDataHandler>.Instance.imei;
            baseInfo["os"] = "android";
            baseInfo["userid"] = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;
            postDatas["baseInfo"] = baseInfo;
            if (isQuery)
            {
                query = new Dictionary<string, object>();
                postDatas["query"] = query;
            }
        }
        else if (httpMethods == HTTPMethods.Get)
        {
            // Opens the query string with "?". Subclasses such as RankRequestDataObject then add
            // further parameters starting with "&".
            urlString += "?";
            urlString += string.Format("customer_id={0}", customId);
            urlString += string.Format("&appid={0}", appId);
            urlString += string.Format("&userid={0}", DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId);
            urlString +=string.Format("&device_id={0}", DataHandler<UserBaseDataHandler>.Instance.deviceId);
            urlString += string.Format("&imei={0}", DataHandler<UserBaseDataHandler>.Instance.imei);
            urlString += string.Format("&os={0}", "android");
        }
    }

    /// <summary>
    /// Default entry point. Subclasses that need arguments expose their own request(...) overloads,
    /// which fill postDatas["data"] and then call post().
    /// </summary>
    public virtual void request()
    {
       post();
    }

    protected void post()
    {
        Debug.Log("post:"+urlString);
        // onPostFinished is the BestHTTP completion callback. It receives the request and its
        // response.
        HTTPRequest request = new HTTPRequest(new Uri(urlString), httpMethods, onPostFinished);

        request.RedirectCount = 3;
        //Authorization
        //Content-Type
        request.AddHeader("Authorization", "Bearer " + "YOUR_API_TOKEN");
        request.AddHeader("Content-Type", "application/json");
        // The body is attached whatever the method, so a Get request also carries the JSON of
        // postDatas.
        string json = JsonParse.SerializeObject(postDatas);

        byte[] bytes = Encoding.UTF8.GetBytes(json);
        request.RawData = bytes;
        request.Tag = tag;
        request.RedirectCount = 3;
        request.Timeout = new TimeSpan(0, 0, timeOut);
        request.Send();
    }

    public virtual void onPostFinished(HTTPRequest request, HTTPResponse response)
    {
        // Only HTTP 200 can succeed. Any other status, or a null response with no status to log,
        // goes to finishFail().
        if (response != null && response.StatusCode == 200)
        {
            string responseText = response.DataAsText;
            // The local variable shadows the property, so the assignment needs "this".
            this.responseText = responseText;
            Debug.Log(tag+"onPostFinished.text:"+responseText);
            if (responseText == null || responseText.Length == 0)
            {
                warnResultString = tag+".onPostFinished: text is null";
                Debug.LogWarning(warnResultString);
                finishFail();
            }
            else
            {
                // The reply is parsed as a JSON object. Its "status" field, read by
                // HttpResultObject.reload(), decides the outcome: 0 means success and any other
                // value means failure.
                Dictionary<string, object> resultDic = JsonParse.DeserializeObject<Dictionary<string, object>>(responseText);
                resultObj.reload(resultDic);
                if (resultObj.status == 0)
                {
                    finishSucc();
                }
                else
                {
                    warnResultString = tag+".resultObj.StatusCode:"+resultObj.status;
                    Debug.LogWarning(warnResultString);
                    finishFail();
                }
            }
        }
        else
        {
            if (response != null)
            {
                warnResultString = tag + ".response.StatusCode:"+ response.StatusCode;
                Debug.LogWarning(warnResultString);
            }
            finishFail();
        }
    }

    protected virtual void finishSucc()
    {
        // Virtual, so subclasses can act before or instead of raising the event.
        if (requestSuccEvent != null)
            requestSuccEvent(this);
    }

    protected virtual void finishFail()
    {
        if (requestFailEvent != null)
            requestFailEvent(this);
    }
}
