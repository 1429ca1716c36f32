/*
 * Downloads text with a BestHTTP GET. It passes the body, or null on failure, to the optional
 * callback, and logs a warning with the url when it fails.
 */
using System;
using UnityEngine;

namespace GameHTTP
{
    public static class WWWGetJsonTextHelper
    {
        // 下载文本(json), 回调返回文本, 失败返回null
        public static void LoadJsonText(string url, Action<object> callback)
        {
            BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(url), BestHTTP.HTTPMethods.Get, (req, response) =>
            {
                string text = null;
                // Success needs all three conditions: the Finished state, a non-null response and
                // status 200. For example, a 404 reply yields null.
                if (req.State == BestHTTP.HTTPRequestStates.Finished && response != null && response.StatusCode == 200)
                {
                    text = response.DataAsText;
                }
                else
                {
                    Debug.LogWarning("LoadJsonText failed: " + url);
                }
                if (callback != null)
                {
                    callback(text);
                }
            });
            request.Send();
        }
    }
}
