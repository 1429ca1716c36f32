/*
 * Sends requests over the WebSocket and recycles request objects. CreateRequest reuses a queued
 * instance or creates a new one, then runs the base Reset with the WebSocket protocol. Dispose
 * clears the callback and puts the object back in the queue. Message builds the JSON body from
 * module, action, params and the MD5 key.
 */
using System;
using System.Collections.Generic;

namespace GameHTTP
{
    public class WebSocketRequest : HTTPRequest
    {
        /// <summary>
        /// Static, so the pool is shared by every caller; it only grows when Dispose is called.
        /// </summary>
        public static Queue<WebSocketRequest> requestPools = new Queue<WebSocketRequest>();

        // 发送给服务器的内容: {"module", "action", "params", "requestDataMd5"}
        public string Message
        {
            get
            {
                Dictionary<string, object> message = new Dictionary<string, object>();
                message["module"] = module;
                message["action"] = action;
                message["params"] = Params;
                message["requestDataMd5"] = Md5key;
                return JsonParse.SerializeObject(message);
            }
        }

        public static WebSocketRequest CreateRequest(string module, string action, Action<HTTPRequest, HTTPMessage> callback)
        {
            WebSocketRequest request;
            if (requestPools.Count > 0)
            {
                request = requestPools.Dequeue();
            }
            else
            {
                request = new WebSocketRequest();
            }
            request.Reset(module, action, callback, ProtocolType.WebSocket);
            return request;
        }

        /// <summary>
        /// Clearing the callback stops a recycled request from reporting to an old caller. The
        /// object must not be used after this call.
        /// </summary>
        public void Dispose()
        {
            _callback = null;
            requestPools.Enqueue(this);
        }
    }
}
