/*
 * Describes one server request and its lifecycle. Reset sets every option to its default, and
 * callers then adjust the options and add parameters with SetParams. RequestStart adds the user id
 * if asked, computes an MD5 key, marks the request Start and hands it to WebSocketManager. The
 * manager reports back through RequestSuccess or RequestError. A timeout with retries left
 * requeues the request as Retry. Any other outcome marks it Finished and calls the callback, and
 * errors may show a popup first.
 */
using System;
using System.Collections.Generic;

namespace GameHTTP
{
    /// <summary>
    /// RequestStart sets Start, RequestError sets Retry or Finished, and RequestSuccess sets
    /// Finished.
    /// </summary>
    public enum HTTPRequestStatus
    {
        None = 0,
        Start = 1,      // 等待发送
        Sent = 2,       // 已发送, 等待回应
        Retry = 3,      // 超时重发
        Finished = 4,   // 已收到回应
    }

    public class HTTPRequest
    {
        public const float DefaultTimeOut = 15f;
        public const float DefaultIndicatorDelay = 1f;

        protected Action<HTTPRequest, HTTPMessage> _callback;

        public string module { get; protected set; }
        public string action { get; protected set; }
        public ProtocolType Type { get; protected set; }
        public Dictionary<string, object> Params { get; protected set; }
        public string Md5key { get; protected set; }
        public HTTPRequestStatus Status { get; set; }
        public ErrorPopupType PopupType { get; set; }
        public ActivityIndicatorType IndicatorType { get; set; }
        public bool ShowActivityIndicator { get; set; }
        // 是否等待服务器回应
        public bool WaitResponse { get; set; }
        // 是否把userId加入参数
        public bool SetUserIdAsParam { get; set; }
        // 超时后重发次数
        public int RetryCount { get; set; }
        public float TimeOut { get; set; }
        public float IndicatorDelay { get; set; }
        public float SendTime { get; set; }
        public object userData { get; set; }

        // HTTP请求地址: 接口地址 + module/action
        public string url
        {
            get
            {
                // The host comes from CommonConfig.IsProduction, and module and action form the
                // path. For example, module user with action login ends in user/login.
                string headUrl = CommonConfig.IsProduction() ? "https://game-api.example/api/" : "https://test.game-api.example/api/";
                return string.Format("{0}{1}/{2}", headUrl, module, action);
            }
        }

        protected HTTPRequest()
        {
        }

        public HTTPRequest(string module, string action, Action<HTTPRequest, HTTPMessage> callback)
        {
            Reset(module, action, callback, ProtocolType.HTTP);
        }

        /// <summary>
        /// Used both by the public constructor and by pooled WebSocketRequest reuse. Every option
        /// must be set here, or a value would carry over from an earlier use.
        /// </summary>
        protected void Reset(string module, string action, Action<HTTPRequest, HTTPMessage> callback, ProtocolType type)
        {
            this.module = module;
            this.action = action;
            _callback = callback;
            Type = type;
            Params = new Dictionary<string, object>();
            Md5key = string.Empty;
            Status = HTTPRequestStatus.None;
            PopupType = ErrorPopupType.Alert;
            IndicatorType = ActivityIndicatorType.Delay;
            ShowActivityIndicator = false;
            WaitResponse = true;
            SetUserIdAsParam = false;
            RetryCount = 0;
            TimeOut = DefaultTimeOut;
            IndicatorDelay = DefaultIndicatorDelay;
            SendTime = 0f;
            userData = null;
        }

        public void SetParams(string key, object value)
        {
            Params[key] = value;
        }

        public void RequestStart()
        {
            if (SetUserIdAsParam)
            {
                SetParams("userId", WebSocketManager.Instance.GetUserId());
            }
            // The key is computed after the optional userId is added, so it covers the final
            // parameter set.
            Md5key = CreateMd5key();
            Status = HTTPRequestStatus.Start;
            WebSocketManager.Instance.AddRequest(this);
        }

        // 相同内容的请求有相同的md5, 服务器回应时带回该md5
        private string CreateMd5key()
        {
            // The parameters are serialized to JSON, so two requests share a key only when module,
            // action and serialized parameters all match.
            return StringConvert.MD5(module + "." + action + ":" + JsonParse.SerializeObject(Params));
        }

        internal void RequestSuccess(HTTPMessage response)
        {
            Status = HTTPRequestStatus.Finished;
            if (_callback != null)
            {
                _callback(this, response);
            }
        }

        internal void RequestError(HTTPMessage response)
        {
            // Only REQUEST_OVERTIME is retried. For example, RetryCount 2 allows two resends, and
            // the third timeout falls through to the popup and the callback.
            if (response.ErrorCode == ServerErrorCode.REQUEST_OVERTIME && RetryCount > 0)
            {
                RetryCount--;
                Status = HTTPRequestStatus.Retry;
                // The callback is not invoked on a retry. It runs once, when the request finally
                // finishes.
                WebSocketManager.Instance.AddRequest(this);
                return;
            }
            Status = HTTPRequestStatus.Finished;
            if (PopupType != ErrorPopupType.None)
            {
                // RequestStart is passed along, so the error handler has a way to start this
                // request again.
                WebSocketManager.Instance.WebSocketResponseError(response.ErrorMsg, response.ErrorCode, PopupType, false, RequestStart);
            }
            if (_callback != null)
            {
                _callback(this, response);
            }
        }
    }
}
