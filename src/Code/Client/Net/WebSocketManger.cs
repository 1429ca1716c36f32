/*
 * Runs one game-server WebSocket connection, plus a separate path for HTTP POST requests, and
 * matches each reply to its request by an Md5 key. The socket moves through a status chain.
 * WebSocketOpen starts a connection, the library's open callback marks it Opened, and CheckToken
 * sends the token. A good reply reaches Establish, which starts the heartbeat and sends the queued
 * requests. Errors, closes, failed heartbeats and server reconnect flags all lead into one delayed
 * reconnect. A repeating timer fails socket requests that outlive their timeout, and a shared
 * counter drives the loading indicator through NotificationCenter.
 */
using BestHTTP.WebSocket;
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using GameLib.NotificationCenter;
using GameHTTP;
using UnityEngine.SceneManagement;

namespace GameHTTP
{
    public class WebSocketManager : SingletonData<WebSocketManager>
    {
        /// <summary>
        /// The manager raises these events instead of handling the outcomes itself. Each one is
        /// checked for null before it is raised, so an unset handler does nothing, and GetUserId
        /// then returns an empty string.
        /// </summary>
        public event OnGetUserId GetUserIdEvent;
        public event OnGetToken GetTokenEvent;
        public event OnResponseError ResponseErrorEvent;
        public event OnNewAppVersion NewAppVersionEvent;
        public event OnMaintance MaintanceEvent;
        public event OnConnectFail ConnectFailEvent;
        public event OnForceOffline ForceOfflineEvent;
        public event OnDispatchMessage DispatchMessageEvent;

        /// <summary>
        /// Module names. While the token check is pending, CanSend lets only the CheckToken and
        /// ResponseMessage modules through.
        /// </summary>
        public const string WebSocketModuleCheckToken = "CheckToken";
        public const string WebSocketModuleHeartBeat = "HeartBeat";
        public const string WebSocketModuleResponseMessage = "ResponseMessage";

        public const string WebSocketActionAccess = "access";

        private WebSocket _webSocket;
        private WebSocketStatus _status;
        private string _socketToken;
        private int _showActivityIndicatorCount;
        private bool _showActivityIndicator;
        /// <summary>
        /// Pending requests keyed by Md5key. A second request with the same key is refused while
        /// the first is still in the queue.
        /// </summary>
        private Dictionary<string, HTTPRequest> _httpRequestQueue;
        private Dictionary<string, WebSocketRequest> _requestQueue;
        /// <summary>
        /// Scratch copy filled on each timeout tick, so ReceiveSocketMessage can remove entries
        /// from _requestQueue while the copy is walked.
        /// </summary>
        private Dictionary<string, WebSocketRequest> _enumerableRequestQueue;
        /// <summary>
        /// Prebuilt failure replies. The HTTP ones are flat ret/errMsg maps that go straight to
        /// HTTPMessage. The socket ones hold requestDataMd5 plus a JSON string under "message",
        /// which is the shape WebSocketMessage.Init parses. Their requestDataMd5 is overwritten on
        /// each use.
        /// </summary>
        private Dictionary<string, object> _httpTimeOutMessage;
        private Dictionary<string, object> _timeOutMessage;
        private Dictionary<string, object> _httpCleanMessage;
        private Dictionary<string, object> _cleanMessage;
        /// <summary>
        /// Connection attempts since the last Establish or Clean; WebSocketOpen compares this with
        /// _connectCount.
        /// </summary>
        private int _currentConnectCount;
        /// <summary>
        /// True while a one-shot reconnect timer is pending, so several failures in a row schedule
        /// only one reconnect.
        /// </summary>
        private bool _reconnect;
        /// <summary>
        /// Seconds of unscaled time: the timeout scan period, reconnect delay, heartbeat period,
        /// heartbeat reply limit, and the handshake timeout of the socket's internal request.
        /// </summary>
        private float _webSocketCheckTimeOutInterval = 1f;
        private float _webSocketReconnectTime = 1f;
        private float _webSocketHeratBeatTime = 50f;
        private float _webSocketHeratBeatTimeOut = 12f;
        private float _webSocketSendMessageTimeOut = 15f;
        private bool _showReconnectActivityIndicator;
        private int _connectCount = 2;//WebSocket连线次数

        /// <summary>
        /// Adds one unit to the indicator count while a reconnect is in progress; the equality
        /// check keeps it from being counted twice. It changes only when status becomes Open or
        /// Establish, or in Clean, so it stays on across Close and failed attempts.
        /// </summary>
        protected bool showReconnectActivityIndicator
        {
            get
            {
                return _showReconnectActivityIndicator;
            }
            set
            {
                if (_showReconnectActivityIndicator == value)
                    return;
                _showReconnectActivityIndicator = value;
                if (_showReconnectActivityIndicator)
                {
                    SetActivityIndicatorCount(_showActivityIndicatorCount + 1);
                }
                else
                {
                    SetActivityIndicatorCount(_showActivityIndicatorCount - 1);
                }
            }
        }

        /// <summary>
        /// Every status change goes through this setter. Open shows the reconnect indicator, but
        /// only while the active scene has build index 2. Establish hides it, and other states
        /// leave it as it is.
        /// </summary>
        protected WebSocketStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                if (_status == WebSocketStatus.Open)
                {
                    if (SceneManager.GetActiveScene().buildIndex == 2)
                    {
                        showReconnectActivityIndicator = true;
                    }
                }
                else if (_status == WebSocketStatus.Establish)
                {
                    showReconnectActivityIndicator = false;
                }
            }
        }

        /// <summary>
        /// Runs only if the garbage collector finalizes the instance: it drops three handlers,
        /// closes the socket and stops the three FairyGUI timers.
        /// </summary>
        ~WebSocketManager()
        {
            ResponseErrorEvent = null;
            NewAppVersionEvent = null;
            MaintanceEvent = null;
            if (_webSocket != null)
                _webSocket.Close();
            Timers.inst.Remove(WebSocketReconnect);
            Timers.inst.Remove(WebSocketCheckTimeOut);
            Timers.inst.Remove(WebSocketHeartBeat);
        }

        /// <summary>
        /// Sets BestHTTP globals and starts in None. It builds the four failure templates that
        /// Clean, the timeout scan and ReceiveHTTPMessage reuse.
        /// </summary>
        protected override void OnInit()
        {
            BestHTTP.HTTPManager.UseAlternateSSLDefaultValue = false;
            BestHTTP.HTTPManager.MaxConnectionPerServer = 10;
            _webSocket = null;
            status = WebSocketStatus.None;
            _httpRequestQueue = new Dictionary<string, HTTPRequest>();
            _requestQueue = new Dictionary<string, WebSocketRequest>();
            _enumerableRequestQueue = new Dictionary<string, WebSocketRequest>();
            _httpTimeOutMessage = new Dictionary<string, object>();
            _httpTimeOutMessage["ret"] = ObjectConvert.toInt(ServerErrorCode.REQUEST_OVERTIME, 0);
            _httpTimeOutMessage["errMsg"] = "Request Over Time";
            _timeOutMessage = new Dictionary<string, object>();
            _timeOutMessage["requestDataMd5"] = string.Empty;
            Dictionary<string, object> serverMessage = new Dictionary<string, object>();
            serverMessage["ret"] = ObjectConvert.toInt(ServerErrorCode.REQUEST_OVERTIME, 0);
            serverMessage["errMsg"] = "Request Over Time";
            _timeOutMessage["message"] = JsonParse.SerializeObject(serverMessage);
            _httpCleanMessage = new Dictionary<string, object>();
            _httpCleanMessage["ret"] = ObjectConvert.toInt(ServerErrorCode.REQUEST_CLEAN_ONRELOAD, 0);
            _httpCleanMessage["errMsg"] = "Request Clean OnReload";
            _cleanMessage = new Dictionary<string, object>();
            _cleanMessage["requestDataMd5"] = string.Empty;
            Dictionary<string, object> cleanServerMessage = new Dictionary<string, object>();
            cleanServerMessage["ret"] = ObjectConvert.toInt(ServerErrorCode.REQUEST_CLEAN_ONRELOAD, 0);
            cleanServerMessage["errMsg"] = "Request Clean OnReload";
            _cleanMessage["message"] = JsonParse.SerializeObject(cleanServerMessage);
        }

        public void Open()
        {
            WebSocketOpen();
        }

        /// <summary>
        /// Always stores the token, but sends it only when status is Opened or GetToken; otherwise
        /// the token is only kept. OnWebSocketCheckToken clears it after every reply, so each check
        /// needs a fresh call.
        /// </summary>
        public void CheckToken(string socketToken)
        {
            _socketToken = socketToken;
            if (status != WebSocketStatus.Opened && status != WebSocketStatus.GetToken)
                return;
            WebSocketCheckToken();
        }

        /// <summary>
        /// Sends one heartbeat now; does nothing unless status is Establish.
        /// </summary>
        public void HeartBeat()
        {
            WebSocketHeartBeat(null);
        }

        /// <summary>
        /// Fails every socket and HTTP request already Sent with the REQUEST_CLEAN_ONRELOAD reply,
        /// so their callbacks still run. Then it drops every queued request; unsent ones get no
        /// callback. It loops over copies because the receive methods remove entries.
        /// </summary>
        public void Clean()
        {
            _currentConnectCount = 0;
            _socketToken = null;
            foreach (KeyValuePair<string, WebSocketRequest> kv in DictionaryConvert.copy<string, WebSocketRequest>(_requestQueue))
            {
                WebSocketRequest request = kv.Value;
                if (request.Status == HTTPRequestStatus.Sent)
                {
                    _cleanMessage["requestDataMd5"] = kv.Key;
                    ReceiveSocketMessage(_cleanMessage);
                }
            }
            _requestQueue.Clear();
            // HTTP
            foreach (KeyValuePair<string, HTTPRequest> kv in DictionaryConvert.copy<string, HTTPRequest>(_httpRequestQueue))
            {
                HTTPRequest request = kv.Value;
                if (request.Status == HTTPRequestStatus.Sent)
                {
                    ReceiveHTTPMessage(kv.Key, _httpCleanMessage);
                }
            }
            _httpRequestQueue.Clear();
            // The flag is cleared first so it matches the count. The count is then forced to zero,
            // however many requests had added to it.
            showReconnectActivityIndicator = false;
            SetActivityIndicatorCount(0);
            // Leaves status at Close, so a later Open can connect again.
            WebSocketClose();
        }

        /// <summary>
        /// Requests refused here stay in _requestQueue with status Start or Retry, and
        /// WebSocketEstablish offers them again.
        /// </summary>
        internal bool CanSend(WebSocketRequest request)
        {
            if (request.Status != HTTPRequestStatus.Start && request.Status != HTTPRequestStatus.Retry)
            {
                return false;
            }
            else if (status == WebSocketStatus.CheckToken)
            {
                if (request.module.Equals(WebSocketModuleCheckToken) || request.module.Equals(WebSocketModuleResponseMessage))
                    return true;
                return false;
            }
            else if (status == WebSocketStatus.Establish)
                return true;
            return false;
        }

        internal float GetCurrentTime()
        {
            // Unscaled time, so send times and timeouts are not changed by Time.timeScale.
            return UnityEngine.Time.unscaledTime;
        }

        /// <summary>
        /// The notification is posted only when the count crosses zero. For example, 0→1 posts
        /// true, 1→2 and 2→1 post nothing, and 1→0 posts false. A count at or below zero means
        /// hidden.
        /// </summary>
        internal void SetActivityIndicatorCount(int count)
        {
            if (_showActivityIndicatorCount == count)
                return;
            _showActivityIndicatorCount = count;
            SetShowActivityIndicator(_showActivityIndicatorCount > 0);
        }
        internal void SetShowActivityIndicator(bool show)
        {
            if (_showActivityIndicator == show)
            {
                return;
            }

            _showActivityIndicator = show;


            if (_showActivityIndicator)
            {
                NotificationCenter.Default.Post("NetworkLoading", null, true);
            }
            else
            {
                NotificationCenter.Default.Post("NetworkLoading", null, false);
            }
        }

        /// <summary>
        /// Connects only from None or Close, so a call during a live or pending connection is
        /// ignored.
        /// </summary>
        private void WebSocketOpen()
        {
            if (status != WebSocketStatus.None && status != WebSocketStatus.Close)
                return;
            // In scene build index 2, attempts are capped at _connectCount. Example: the first
            // open raises the count 0→1 and a reconnect raises it 1→2. The third attempt sees 2 >=
            // 2, raises ConnectFailEvent and leaves status Close. Other scenes have no cap.
            if (SceneManager.GetActiveScene().buildIndex == 2 && _currentConnectCount >= _connectCount)
            {
                WebSocketConnectFail();
                return;
            }
            _webSocket = new WebSocket(new Uri(CommonConfig.WebSocketUrl));
            _webSocket.InternalRequest.Timeout = TimeSpan.FromSeconds(_webSocketSendMessageTimeOut);
            // The library's ping thread is off; the heartbeat request keeps the link alive
            // instead.
            _webSocket.StartPingThread = false;
            _webSocket.OnOpen += OnWebSocketOpen;
            _webSocket.OnMessage += OnWebSocketMessage;
            _webSocket.OnBinary += OnWebSocketBinary;
            _webSocket.OnClosed += OnWebSocketClosed;
            _webSocket.OnError += OnWebSocketError;
            _webSocket.OnErrorDesc += OnWebSocketErrorDesc;
            _webSocket.Open();
            status = WebSocketStatus.Open;
            // Clearing _reconnect lets the next failure schedule a new reconnect.
            _reconnect = false;
            _currentConnectCount++;
            Common.Log("WebSocket Start");
        }

        /// <summary>
        /// Schedules WebSocketReconnect once, after _webSocketReconnectTime; repeat count 1 makes
        /// the FairyGUI timer fire one time. _reconnect stays set until a WebSocketOpen call gets
        /// past its checks. If the attempt cap stops that call, later calls here do nothing until a
        /// successful open.
        /// </summary>
        public void WebSocketDelayReconnect()
        {
            if (_reconnect)
                return;
            Debug.LogWarning("WebSocket Delay Reconnect");
            Timers.inst.Remove(WebSocketReconnect);
            Timers.inst.Add(_webSocketReconnectTime, 1, WebSocketReconnect);
            _reconnect = true;
        }


        private void WebSocketReconnect(object param)
        {
            // Closing first sets status to Close, which WebSocketOpen requires.
            WebSocketClose();
            WebSocketOpen();
        }

        /// <summary>
        /// Starts the timeout scan, which repeats until removed because repeat is 0, then posts
        /// "Opened". The token check starts only when CheckToken is called in this state.
        /// </summary>
        private void WebSocketOpened()
        {
            if (status != WebSocketStatus.Open)
                return;
            Timers.inst.Add(_webSocketCheckTimeOutInterval, 0, WebSocketCheckTimeOut);
            status = WebSocketStatus.Opened;
            NotificationCenter.Default.Post("Opened");
        }

        /// <summary>
        /// Detaching the handlers stops late callbacks from the old socket from scheduling
        /// reconnects or changing status. Pending requests stay in _requestQueue and can be sent
        /// after the next Establish.
        /// </summary>
        private void WebSocketClose()
        {
            if (status == WebSocketStatus.None)
                return;
            if (status == WebSocketStatus.Close)
                return;
            if (_webSocket != null)
            {
                _webSocket.Close();
                _webSocket.OnOpen -= OnWebSocketOpen;
                _webSocket.OnMessage -= OnWebSocketMessage;
                _webSocket.OnBinary -= OnWebSocketBinary;
                _webSocket.OnClosed -= OnWebSocketClosed;
                _webSocket.OnError -= OnWebSocketError;
                _webSocket.OnErrorDesc -= OnWebSocketErrorDesc;
                _webSocket = null;
            }
            Timers.inst.Remove(WebSocketHeartBeat);
            Timers.inst.Remove(WebSocketCheckTimeOut);
            status = WebSocketStatus.Close;
            Debug.Log("WebSocket Closed");
        }

        /// <summary>
        /// Runs only after a successful token check. It resets the attempt count and starts the
        /// repeating heartbeat.
        /// </summary>
        private void WebSocketEstablish()
        {
            if (status != WebSocketStatus.CheckToken)
                return;
            Timers.inst.Add(_webSocketHeratBeatTime, 0, WebSocketHeartBeat);
            Debug.Log("WebSocket Establish!");
            _currentConnectCount = 0;
            // Status must be Establish before the loop, or CanSend would refuse the queued
            // requests. Requests already Sent are skipped by CanSend and keep waiting for their
            // reply.
            status = WebSocketStatus.Establish;
            foreach (KeyValuePair<string, WebSocketRequest> kv in DictionaryConvert.copy<string, WebSocketRequest>(_requestQueue))
            {
                WebSocketRequest request = kv.Value;
                SendSocketMessage(request);
            }
            NotificationCenter.Default.Post("Establish");
        }

        /// <summary>
        /// Sends the stored token as a CheckToken request, with one retry and no popup or
        /// indicator; the reply goes to OnWebSocketCheckToken.
        /// </summary>
        private void WebSocketCheckToken()
        {
            if (status != WebSocketStatus.Opened && status != WebSocketStatus.GetToken)
                return;
            Common.Log("WebSocket CheckToken!");
            status = WebSocketStatus.CheckToken;
            WebSocketRequest request = WebSocketRequest.CreateRequest(WebSocketModuleCheckToken, WebSocketActionAccess, OnWebSocketCheckToken);
            request.PopupType = ErrorPopupType.None;
            request.IndicatorType = ActivityIndicatorType.None;
            request.RetryCount = 1;
            request.SetParams("socketToken", _socketToken);
            request.RequestStart();
        }

        /// <summary>
        /// Moves to GetToken and asks the game for a new token through GetTokenEvent. The game's
        /// later CheckToken call is accepted because GetToken is an allowed state there.
        /// </summary>
        private void WebSocketGetToken()
        {
            if (status != WebSocketStatus.Opened && status != WebSocketStatus.CheckToken)
                return;
            status = WebSocketStatus.GetToken;
            Common.Log("WebSocket GetToken!");
            if (GetTokenEvent != null)
                GetTokenEvent();
        }

        /// <summary>
        /// Stores the socketToken from a successful response; whatever the result, it schedules a
        /// reconnect.
        /// </summary>
        private void GetSocketTokenHandler(HTTPRequest request, HTTPMessage response)
        {
            if (response.ErrorCode == ServerErrorCode.OK)
            {
                Dictionary<string, object> message = ObjectConvert.toDictionary(response.Data, null);
                _socketToken = DictionaryConvert.stringValue(message, "socketToken");
            }
            WebSocketDelayReconnect();
        }

        /// <summary>
        /// Runs every _webSocketHeratBeatTime seconds after Establish, with no retries and a 12 s
        /// limit. If no reply comes, the timeout scan injects REQUEST_OVERTIME and
        /// OnWebSocketHeartBeat reconnects.
        /// </summary>
        private void WebSocketHeartBeat(object param)
        {
            if (status != WebSocketStatus.Establish)
                return;
            WebSocketRequest request = WebSocketRequest.CreateRequest(WebSocketModuleHeartBeat, WebSocketActionAccess, OnWebSocketHeartBeat);
            request.PopupType = ErrorPopupType.None;
            request.IndicatorType = ActivityIndicatorType.None;
            request.RetryCount = 0;
            request.TimeOut = _webSocketHeratBeatTimeOut;
            request.RequestStart();
            Common.Log("WebSocket HeartBeat!");
        }

        /// <summary>
        /// Acknowledges a server push by sending its answer value back as a ResponseMessage
        /// request. The request waits for no reply, so SendSocketMessage drops it from the queue
        /// right after sending.
        /// </summary>
        private void WebSocketAnswer(string answer)
        {
            if (string.IsNullOrEmpty(answer))
                return;
            Common.Log("WebSocket Answer:" + answer);
            WebSocketRequest request = WebSocketRequest.CreateRequest(WebSocketModuleResponseMessage, WebSocketActionAccess, null);
            request.SetParams("answer", answer);
            request.WaitResponse = false;
            request.RequestStart();
        }

        /// <summary>
        /// Pushes with an error code are not passed to DispatchMessageEvent.
        /// RESET_USER_SOCKET_CONNECTION also raises ForceOfflineEvent.
        /// </summary>
        private void WebSocketDispatchMessage(WebSocketMessage wsMsg)
        {
            if (wsMsg.ErrorCode != ServerErrorCode.OK)
            {
                Debug.LogWarning("WebSocket receive errMsg from server push");
                if (wsMsg.ErrorCode == ServerErrorCode.RESET_USER_SOCKET_CONNECTION)
                {
                    WebSocketForceOffline();
                }
                return;
            }
            if (DispatchMessageEvent != null)
                DispatchMessageEvent(wsMsg);
        }

        public void WebSocketResponseError(string title, ServerErrorCode errorCode, ErrorPopupType popupType, bool useFloatConfirm, OnRestart action)
        {
            if (ResponseErrorEvent != null)
                ResponseErrorEvent(title, errorCode, popupType, useFloatConfirm, action);
        }

        public void WebSocketNewAppVersion()
        {
            if (NewAppVersionEvent != null)
                NewAppVersionEvent();
        }

        public void WebSocketMaintance(int restoreTime)
        {
            if (MaintanceEvent != null)
                MaintanceEvent(restoreTime);
        }

        private void WebSocketConnectFail()
        {
            if (ConnectFailEvent != null)
                ConnectFailEvent();
        }

        private void WebSocketForceOffline()
        {
            if (ForceOfflineEvent != null)
                ForceOfflineEvent();
        }

        /// <summary>
        /// Returns the handler's user id, or an empty string when no handler is set.
        /// </summary>
        public string GetUserId()
        {
            if (GetUserIdEvent != null)
                return GetUserIdEvent();
            return string.Empty;
        }
        #region WebSocket Callbacks

        /// <summary>
        /// Each tick walks a copy of the queue, because ReceiveSocketMessage removes entries.
        /// Requests still at Start or Retry are never timed out here; they wait for Establish.
        /// </summary>
        private void WebSocketCheckTimeOut(object param)
        {
            if (_requestQueue.Count == 0)
                return;
            DictionaryConvert.addEntriesFromDictionary(_enumerableRequestQueue, _requestQueue);
            float currentTime = GetCurrentTime();
            foreach (KeyValuePair<string, WebSocketRequest> kvp in _enumerableRequestQueue)
            {
                WebSocketRequest request = kvp.Value;
                if (request.Status == HTTPRequestStatus.Sent)
                {
                    // Requests with a delayed indicator get it once IndicatorDelay seconds have
                    // passed since sending.
                    if (!request.ShowActivityIndicator && currentTime >= request.SendTime + request.IndicatorDelay)
                    {
                        DelayShowActivityIndicator(request);
                    }
                    // Example: SendTime 100.0 with TimeOut 15 fails on the first tick at or after
                    // 115.0. The shared template carries this key into ReceiveSocketMessage, which
                    // calls RequestError with REQUEST_OVERTIME.
                    if (currentTime >= request.SendTime + request.TimeOut)
                    {
                        _timeOutMessage["requestDataMd5"] = kvp.Key;
                        ReceiveSocketMessage(_timeOutMessage);
                    }
                }
            }
            _enumerableRequestQueue.Clear();
        }

        private void OnWebSocketOpen(WebSocket webSocket)
        {
            Debug.Log("WebSocket Opened!");
            WebSocketOpened();
        }

        /// <summary>
        /// Text frames are JSON objects. A frame without requestDataMd5 is a push the server sent
        /// unasked; a frame with one is the reply to a queued request.
        /// </summary>
        private void OnWebSocketMessage(WebSocket webSocket, string message)
        {
            Debug.Log("Text received from server:" + message);
            Dictionary<string, object> responseData = JsonParse.DeserializeObject<Dictionary<string, object>>(message);
            if (responseData == null)
            {
                Debug.LogWarning("Not valid json message:" + message);
                return;
            }
            if (string.IsNullOrEmpty(DictionaryConvert.stringValue(responseData, "requestDataMd5")))
            {
                WebSocketMessage wsMessage = WebSocketMessage.CreateResponse(responseData);
                if (wsMessage.ErrorCode != ServerErrorCode.OK)
                    Debug.LogWarning("Websocket message received from server: " + message);
                else
                    Debug.Log("Websocket message received from server: " + message);
                WebSocketDispatchMessage(wsMessage);
                // Dispose returns the message to the pool, so DispatchMessageEvent handlers must
                // not keep it.
                wsMessage.Dispose();
                string answer = DictionaryConvert.stringValue(responseData, "answer");
                WebSocketAnswer(answer);
            }
            else
            {
                ReceiveSocketMessage(responseData);
            }
            // Whatever the frame type, a true "reconnect" flag inside its "message" entry
            // schedules a reconnect. This is skipped in GetToken, where the connection waits for a
            // new token from the game.
            Dictionary<string, object> data = DictionaryConvert.dictionaryValue(responseData, "message", null);
            //重新连线
            bool reconnect = DictionaryConvert.boolValue(data, "reconnect", false);
            if (status != WebSocketStatus.GetToken && reconnect)
            {
                WebSocketDelayReconnect();
            }
        }
        private void OnWebSocketBinary(WebSocket webSocket, byte[] message)
        {
            // Binary frames are only logged.
            Common.Log("Binary Message received from server. Length: " + message.Length);
        }

        //websocket closed callback
        private void OnWebSocketClosed(WebSocket webSocket, UInt16 code, string message)
        {
            Debug.Log("WebSocket OnWebSocketClosed!");
            WebSocketDelayReconnect();
        }

        /// <summary>
        /// Logs the server status when a response exists, otherwise the exception, and then
        /// schedules a reconnect.
        /// </summary>
        private void OnWebSocketError(WebSocket ws, Exception ex)
        {
            string errorMsg = string.Empty;
            if (ws.InternalRequest.Response != null)
                errorMsg = string.Format("Status Code from Server: {0} and Message: {1}", ws.InternalRequest.Response.StatusCode, ws.InternalRequest.Response.Message);
            Debug.LogWarning("An error occured: " + (ex != null ? ex.Message : ("Unknown: " + errorMsg)));
            WebSocketDelayReconnect();
        }

        private void OnWebSocketErrorDesc(WebSocket ws, string error)
        {
            Debug.LogWarning("OnErrorDesc: " + error);
        }

        /// <summary>
        /// OK establishes the session. SOCKET_TOKEN_WRONG asks the game for a new token. Any other
        /// result, including the injected timeout, reconnects.
        /// </summary>
        private void OnWebSocketCheckToken(HTTPRequest request, HTTPMessage response)
        {
            _socketToken = null;
            if (response.ErrorCode == ServerErrorCode.OK)
            {
                WebSocketEstablish();
            }
            else if (response.ErrorCode == ServerErrorCode.SOCKET_TOKEN_WRONG)
            {
                WebSocketGetToken();
            }
            else
            {
                WebSocketDelayReconnect();
            }
        }

        /// <summary>
        /// Any failed heartbeat, including a timeout injected by the scan, triggers a reconnect.
        /// </summary>
        private void OnWebSocketHeartBeat(HTTPRequest request, HTTPMessage response)
        {
            if (response.ErrorCode != ServerErrorCode.OK)
                WebSocketDelayReconnect();
        }

        #endregion

        #region HTTP Callbacks

        /// <summary>
        /// Tag holds the Md5key set in SendHTTPMessage. Only a finished request with status 200
        /// produces data, and a 200 body that is not JSON becomes MESSAGE_DECODE_FAIL. Other
        /// outcomes leave responseData empty, which ReceiveHTTPMessage turns into REQUEST_OVERTIME.
        /// </summary>
        private void OnHTTPRequestFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
        {
            string requestDataMd5 = ObjectConvert.toString(request.Tag);
            Dictionary<string, object> responseData = new Dictionary<string, object>();
            if (request.State == BestHTTP.HTTPRequestStates.Finished && response.StatusCode == 200)
            {
                string message = response.DataAsText;
                Debug.Log("Text received from server:" + message);

                Dictionary<string, object> networkMessage = JsonParse.DeserializeObject<Dictionary<string, object>>(message);
                if (networkMessage == null)
                {
                    responseData["ret"] = ObjectConvert.toInt(ServerErrorCode.MESSAGE_DECODE_FAIL);
                    Debug.LogWarning("Not valid json message:" + message);
                }
                else
                {
                    responseData = networkMessage;
                }
            }
            if (response != null && response.StatusCode == 500)
            {
                Debug.LogWarningFormat("ReceiveHTTPMessage StatusCode:{0} Error:{1}", response.StatusCode, response.Message != null ? response.Message : "");
                Debug.LogWarning(response.DataAsText != null ? response.DataAsText : string.Empty);
            }
            if (request.Exception != null && request.Exception.Message != null)
            {
                Debug.LogWarning("ReceiveHTTPMessage Request Error:" + request.Exception.Message);
            }
            ReceiveHTTPMessage(requestDataMd5, responseData);
        }


        #endregion

        #region HTTP Methods

        /// <summary>
        /// Routes by protocol type; requests of any other type are ignored.
        /// </summary>
        internal void AddRequest(HTTPRequest request)
        {
            if (request.Type == ProtocolType.HTTP)
            {
                AddHTTPRequest(request);
            }
            else if (request.Type == ProtocolType.WebSocket)
            {
                AddWebSocketRequest(request as WebSocketRequest);
            }
        }

        /// <summary>
        /// A request is refused if its Md5key is already pending, so the same request cannot be in
        /// flight twice.
        /// </summary>
        private void AddHTTPRequest(HTTPRequest request)
        {
            HTTPRequest originalRequest;
            if (_httpRequestQueue.TryGetValue(request.Md5key, out originalRequest))
            {
                Debug.LogWarningFormat("Repeat request md5:{0} mod:{1}, act:{2}, cancel send!", request.Md5key, request.module, request.action);
                return;
            }
            _httpRequestQueue[request.Md5key] = request;
            ShowActivityIndicator(request);
            SendHTTPMessage(request);
        }

        /// <summary>
        /// Only the Always type shows the indicator at once; the Delay type waits for
        /// DelayShowActivityIndicator. The ShowActivityIndicator flag keeps each request from
        /// counting more than once.
        /// </summary>
        private void ShowActivityIndicator(HTTPRequest request)
        {
            if (!request.WaitResponse)
                return;
            if (request.ShowActivityIndicator)
                return;
            if (request.IndicatorType == ActivityIndicatorType.Always)
            {
                SetActivityIndicatorCount(_showActivityIndicatorCount + 1);
                request.ShowActivityIndicator = true;
            }
        }

        private void DelayShowActivityIndicator(HTTPRequest request)
        {
            if (!request.WaitResponse)
                return;
            if (request.ShowActivityIndicator)
                return;
            if (request.IndicatorType == ActivityIndicatorType.Delay)
            {
                SetActivityIndicatorCount(_showActivityIndicatorCount + 1);
                request.ShowActivityIndicator = true;
            }
        }

        /// <summary>
        /// Removes only what this request added, so the shared count stays balanced.
        /// </summary>
        private void HideActivityIndicator(HTTPRequest request)
        {
            if (!request.ShowActivityIndicator)
                return;
            SetActivityIndicatorCount(_showActivityIndicatorCount - 1);
            request.ShowActivityIndicator = false;
        }

        /// <summary>
        /// Builds a BestHTTP POST with the request's own timeout. Byte-array parameters go as
        /// binary data and the rest as text fields.
        /// </summary>
        private void SendHTTPMessage(HTTPRequest request)
        {
            if (request.Status != HTTPRequestStatus.Start && request.Status != HTTPRequestStatus.Retry)
            {
                Debug.Log(string.Format("Can not send message, module:{0}, action:{1}, request.status:{2}", request.module, request.action, request.Status));
                return;
            }

            BestHTTP.HTTPRequest httpRequest = new BestHTTP.HTTPRequest(new Uri(request.url), BestHTTP.HTTPMethods.Post, OnHTTPRequestFinished);
            httpRequest.Tag = request.Md5key;
            httpRequest.Timeout = TimeSpan.FromSeconds(request.TimeOut);
            foreach (var kv in request.Params)
            {
                if (kv.Value is byte[])
                {
                    httpRequest.AddBinaryData(kv.Key, kv.Value as byte[]);
                }
                else
                {
                    httpRequest.AddField(kv.Key, kv.Value.ToString());
                }
            }
            Debug.Log("HTTPRequest : request.Params : " + JsonParse.SerializeObject(request.Params));
            httpRequest.Send();
            request.SendTime = GetCurrentTime();
            request.Status = HTTPRequestStatus.Sent;
            // A request that waits for no reply is dropped at once, so its later callback finds no
            // entry and is skipped.
            if (!request.WaitResponse)
            {
                _httpRequestQueue.Remove(request.Md5key);
            }
        }

        /// <summary>
        /// Looks up the pending request by key and removes it before running its callbacks.
        /// </summary>
        private void ReceiveHTTPMessage(string requestDataMd5, Dictionary<string, object> content)
        {
            if (string.IsNullOrEmpty(requestDataMd5))
                return;
            HTTPRequest request;
            if (!_httpRequestQueue.TryGetValue(requestDataMd5, out request))
            {
                Debug.LogFormat("Can't find original http request by md5:{0}, skipped", requestDataMd5);
                return;
            }
            _httpRequestQueue.Remove(requestDataMd5);
            HideActivityIndicator(request);
            // An empty content map means no usable reply. Example: for module "Shop" and action
            // "buy", errMsg becomes "[Shop.buy]:Request Over Time".
            if (content.Count == 0)
            {
                content["ret"] = ObjectConvert.toInt(ServerErrorCode.REQUEST_OVERTIME, 0);
                content["errMsg"] = "[" + request.module + "." + request.action + "]:Request Over Time";
            }
            HTTPMessage response = new HTTPMessage(content);
            response.Module = request.module;
            response.Action = request.action;

            Debug.LogFormat("http response received from server:module:{0}, action:{1}, message:{2}", response.Module, response.Action, JsonParse.SerializeObject(response.Data));

            if (response.ErrorCode != ServerErrorCode.OK)
            {
                Debug.LogWarning(string.Format("ret:{0}, Error:{1}", response.ErrorCode, response.ErrorMsg));
                request.RequestError(response);
            }
            else
            {
                request.RequestSuccess(response);
            }
        }

        #endregion

        #region WebSocket Methods

        /// <summary>
        /// The request is queued before any send attempt. If CanSend refuses it now, it waits in
        /// the queue for WebSocketEstablish.
        /// </summary>
        private void AddWebSocketRequest(WebSocketRequest request)
        {
            WebSocketRequest originalRequest;
            if (_requestQueue.TryGetValue(request.Md5key, out originalRequest))
            {
                Debug.LogWarningFormat("Repeat request md5:{0} mod:{1}, act:{2}, cancel send!", request.Md5key, request.module, request.action);
                return;
            }
            _requestQueue[request.Md5key] = request;
            ShowActivityIndicator(request);
            SendSocketMessage(request);
        }

        private void SendSocketMessage(WebSocketRequest request)
        {
            if (!CanSend(request))
            {
                Debug.Log(string.Format("Can not send message, module:{0}, action:{1}, status:{2}", request.module, request.action, status));
                return;
            }
            // If the socket is not open, the request stays at Start or Retry in the queue.
            if (!SendMessage(request.Message))
            {
                Debug.Log("send message failed");
                return;
            }
            request.SendTime = GetCurrentTime();
            request.Status = HTTPRequestStatus.Sent;
            Debug.Log("Send Message:" + request.Message + " Md5:" + request.Md5key);

            // A request that waits for no reply is removed and disposed right after sending.
            if (!request.WaitResponse)
            {
                _requestQueue.Remove(request.Md5key);
                request.Dispose();
            }
        }

        private void ReceiveSocketMessage(Dictionary<string, object> dict)
        {
            string requestDataMd5 = DictionaryConvert.stringValue(dict, "requestDataMd5");
            WebSocketRequest request;
            // A reply that arrives after its request timed out or was cleaned finds no entry and
            // is ignored.
            if (!_requestQueue.TryGetValue(requestDataMd5, out request))
            {
                Debug.LogFormat("Can't find original request by md5:{0}, skipped", requestDataMd5);
                return;
            }
            _requestQueue.Remove(requestDataMd5);
            HideActivityIndicator(request);
            WebSocketMessage response = WebSocketMessage.CreateResponse(dict);
            response.Module = request.module;
            response.Action = request.action;

            Debug.LogFormat("Websocket response received from server:module:{0}, action:{1}, message:{2}", response.Module, response.Action, JsonParse.SerializeObject(response.Data));

            if (response.ErrorCode != ServerErrorCode.OK)
            {
                Debug.LogWarning(string.Format("ret:{0}, Error:{1}", response.ErrorCode, response.ErrorMsg));
                request.RequestError(response);
            }
            else
            {
                request.RequestSuccess(response);
            }
            // Returns the message to the pool after the callbacks, so they must not keep it.
            response.Dispose();
        }

        private bool SendMessage(string message)
        {
            // Sending needs a live, open socket; the caller treats false as not sent.
            if (_webSocket == null || !_webSocket.IsOpen)
            {
                Debug.LogWarning("Error: Not to open the connection");
                return false;
            }
            Debug.Log("Send NTPTime: " + NTPManger.Instance.time + " WebSocket Send: " + message);
            _webSocket.Send(message);

            return true;
        }

        #endregion

    }
}
