/*
 * Downloads a version file from a fixed CDN address by Get, decrypts it and parses it into
 * VersionResultObject. It skips the base class's identity parameters, Authorization header and
 * JSON body. initializeInfo() only adds a time stamp, and request() sends a bare Get with a
 * 5-second timeout. onPostFinished() treats any decrypt or parse failure, or a non-zero status, as
 * failure.
 */
using System;
using BestHTTP;
using System.Collections.Generic;
using GameLib;
using UnityEngine;
public class VersionHttp: HttpObject<VersionResultObject>
{
    public override string url
    {
        get
        {
            return "https://cdn.game-api.example/stickfight_app_cn/version.json";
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
            return 5;
        }
    }

    public override void initialize()
    {
        base.initialize();
    }

    protected override void initializeInfo()
    {
        // Replaces the base identity query string. The current NTP time makes each request address
        // differ, alongside the no-cache header.
        urlString = url + string.Format("?time={0}", NTPManger.Instance.doubleTime);
    }
    
    /// <summary>
    /// Replaces the base request, so post() is not used and no body or Authorization header is
    /// sent.
    /// </summary>
    public override void request()
    {
        Debug.Log("post:"+urlString);
        HTTPRequest request = new HTTPRequest(new Uri(urlString), httpMethods, onPostFinished);

        request.RedirectCount = 3;
        request.AddHeader("Content-Type", "application/json");
        request.AddHeader("Cache-Control", "no-cache");
        request.RedirectCount = 3;
        request.Timeout = new TimeSpan(0, 0, timeOut);
        request.Send();
    }
    
    public override void onPostFinished(HTTPRequest request, HTTPResponse response)
    {
        if (response != null && response.StatusCode == 200)
        {
            // Trimmed so that whitespace around the payload does not reach the decrypt step.
            string responseText = response.DataAsText.Trim();
            this.responseText = responseText;
            Debug.Log(tag + "onPostFinished.text:" + responseText);
            if (String.IsNullOrEmpty(responseText))
            {
                warnResultString = tag + ".onPostFinished: text is null";
                Debug.LogWarning(warnResultString);
                finishFail();
            }
            else
            {
                Dictionary<string, object> resultDic = null;
                try
                {
                    // Substring(1, Length - 1) drops the first character before decrypting. Any
                    // exception from decrypting or parsing leaves resultDic null.
                    resultDic = JsonParse.DeserializeObject<Dictionary<string, object>>(XXTEA.Decrypt(responseText.Substring(1,responseText.Length-1), "YOUR_XXTEA_KEY"));
                }
                catch(Exception)
                {
                }

                if (resultDic != null)
                {
                    resultObj.reload(resultDic);
                    if (resultObj.status == 0)
                    {
                        finishSucc();

                        return;
                    }
                    else
                    {
                        // Clearing resultDic sends a non-zero status into the shared failure block
                        // below.
                        resultDic = null;
                    }
                }

                if( resultDic == null)
                {
                    // When decrypting or parsing failed, status still holds its earlier value,
                    // which is 0 unless a prior reload set it.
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
                warnResultString = tag + ".response.StatusCode:" + response.StatusCode;
                Debug.LogWarning(warnResultString);
            }
            finishFail();
        }
    }
}
