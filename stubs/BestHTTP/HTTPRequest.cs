// Stand-in for BestHTTP (namespace BestHTTP), the HTTP client: HTTPRequest / HTTPResponse / HTTPManager,
// handed on to .NET's HttpClient.
// Where requests go: the environment variable GAME_SERVER (default http://127.0.0.1:5055) replaces the scheme,
// host and port of every address the game names (https://game-api.example/api/..., https://cdn.game-api.example/...);
// path and query stay. No other address is ever contacted.
// When callbacks run: as in BestHTTP, on the game's thread inside a frame: HTTPUpdateDelegator (a DontDestroyOnLoad
// MonoBehaviour made at the first request) delivers finished requests from its Update. So that a session replays
// the same, that Update waits (at most until the request's Timeout) for every request sent in an earlier frame,
// so a response always arrives on the frame after the one that sent it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public enum HTTPMethods
    {
        Get,
        Post,
    }

    public enum HTTPRequestStates
    {
        Initial,
        Processing,
        Finished,
        Error,
        ConnectionTimedOut,
        TimedOut,
    }

    public static class HTTPManager
    {
        public const string DefaultServer = "http://127.0.0.1:5055";

        /// <summary>Most connections HttpClient opens to one server (read when the first request is sent).</summary>
        public static byte MaxConnectionPerServer = 4;

        /// <summary>BestHTTP's choice of its own TLS code over the platform's. Here .NET's TLS always serves, so it changes nothing.</summary>
        public static bool UseAlternateSSLDefaultValue;

        static HttpClient _client;

        internal static HttpClient Client
        {
            get
            {
                if (_client == null)
                {
                    SocketsHttpHandler handler = new SocketsHttpHandler
                    {
                        MaxConnectionsPerServer = Math.Max(1, (int)MaxConnectionPerServer),
                        AllowAutoRedirect = true,
                        UseProxy = false,
                    };
                    _client = new HttpClient(handler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
                }
                return _client;
            }
        }

        /// <summary>The server every request goes to: GAME_SERVER, or http://127.0.0.1:5055.</summary>
        public static Uri GameServer
        {
            get
            {
                string value = Environment.GetEnvironmentVariable("GAME_SERVER");
                return new Uri(string.IsNullOrEmpty(value) ? DefaultServer : value);
            }
        }

        /// <summary>The address a request really goes to: the game's path and query on GAME_SERVER.</summary>
        internal static Uri Redirect(Uri uri, bool webSocket)
        {
            Uri server = GameServer;
            UriBuilder b = new UriBuilder(uri) { Scheme = server.Scheme, Host = server.Host, Port = server.Port };
            if (webSocket) b.Scheme = server.Scheme == "https" ? "wss" : "ws";
            return b.Uri;
        }
    }

    public class HTTPResponse
    {
        internal HTTPResponse(int statusCode, string message, byte[] data)
        {
            StatusCode = statusCode;
            Message = message;
            Data = data;
        }

        public int StatusCode { get; private set; }
        public string Message { get; private set; }
        public byte[] Data { get; private set; }

        /// <summary>The body as UTF-8 text, a byte-order mark kept (the game's VersionHttp skips it).</summary>
        public string DataAsText => Data == null ? null : Encoding.UTF8.GetString(Data);
    }

    public class HTTPRequest
    {
        readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
        readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
        readonly List<KeyValuePair<string, byte[]>> _binaryFields = new List<KeyValuePair<string, byte[]>>();
        internal Task<HTTPResponse> task;
        internal int sentFrame;
        internal Stopwatch sentClock;

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
            State = HTTPRequestStates.Initial;
        }

        public Uri Uri { get; private set; }
        public HTTPMethods MethodType { get; set; }
        public OnRequestFinishedDelegate Callback { get; set; }
        public byte[] RawData { get; set; }
        public object Tag { get; set; }
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
        /// <summary>Redirects made for this request (HttpClient follows them itself).</summary>
        public int RedirectCount { get; set; }
        public HTTPRequestStates State { get; internal set; }
        public HTTPResponse Response { get; internal set; }
        public Exception Exception { get; internal set; }

        public void AddHeader(string name, string value) { _headers.Add(new KeyValuePair<string, string>(name, value)); }
        public void AddField(string fieldName, string value) { _fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddBinaryData(string fieldName, byte[] content) { _binaryFields.Add(new KeyValuePair<string, byte[]>(fieldName, content)); }

        public HTTPRequest Send()
        {
            HttpRequestMessage message = BuildMessage();
            State = HTTPRequestStates.Processing;
            sentFrame = Time.frameCount;
            sentClock = Stopwatch.StartNew();
            CancellationTokenSource cancel = new CancellationTokenSource(Timeout);
            task = Transfer(message, cancel.Token);
            HTTPUpdateDelegator.Add(this);
            return this;
        }

        HttpRequestMessage BuildMessage()
        {
            HttpRequestMessage message = new HttpRequestMessage(MethodType == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get,
                HTTPManager.Redirect(Uri, false));
            if (RawData != null)
            {
                message.Content = new ByteArrayContent(RawData);
            }
            else if (_binaryFields.Count > 0)
            {
                MultipartFormDataContent form = new MultipartFormDataContent();
                foreach (var f in _fields) form.Add(new StringContent(f.Value), f.Key);
                foreach (var f in _binaryFields) form.Add(new ByteArrayContent(f.Value), f.Key, f.Key);
                message.Content = form;
            }
            else if (_fields.Count > 0)
            {
                message.Content = new FormUrlEncodedContent(_fields);
            }
            foreach (var h in _headers)
            {
                if (message.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                if (message.Content == null) continue;
                message.Content.Headers.Remove(h.Key);
                message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            return message;
        }

        static async Task<HTTPResponse> Transfer(HttpRequestMessage message, CancellationToken cancel)
        {
            using HttpResponseMessage answer = await HTTPManager.Client.SendAsync(message, cancel).ConfigureAwait(false);
            byte[] data = await answer.Content.ReadAsByteArrayAsync(cancel).ConfigureAwait(false);
            return new HTTPResponse((int)answer.StatusCode, answer.ReasonPhrase, data);
        }

        /// <summary>Waits (at most until Timeout) for the transfer, sets State / Response / Exception.</summary>
        internal void Finish()
        {
            TimeSpan left = Timeout - sentClock.Elapsed;
            bool done;
            try
            {
                done = left > TimeSpan.Zero && task.Wait(left);
            }
            catch (AggregateException)
            {
                done = true;
            }
            if (!done || task.IsCanceled)
            {
                State = HTTPRequestStates.TimedOut;
                Exception = new TimeoutException("Request timed out after " + Timeout);
            }
            else if (task.IsFaulted)
            {
                Exception e = task.Exception.InnerException;
                State = e is TaskCanceledException ? HTTPRequestStates.TimedOut : HTTPRequestStates.Error;
                Exception = e;
            }
            else
            {
                State = HTTPRequestStates.Finished;
                Response = task.Result;
            }
        }
    }

    /// <summary>Delivers finished requests (and WebSocket events) on the game's thread, from the frame loop.</summary>
    public class HTTPUpdateDelegator : MonoBehaviour
    {
        static HTTPUpdateDelegator _instance;
        static readonly List<HTTPRequest> _pending = new List<HTTPRequest>();
        internal static readonly List<WebSocket.WebSocket> sockets = new List<WebSocket.WebSocket>();

        internal static void CheckInstance()
        {
            if (_instance != null) return;
            GameObject go = new GameObject("HTTP Update Delegator");
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<HTTPUpdateDelegator>();
        }

        internal static void Add(HTTPRequest request)
        {
            CheckInstance();
            _pending.Add(request);
        }

        void Update()
        {
            int frame = Time.frameCount;
            List<HTTPRequest> due = _pending.FindAll(r => r.sentFrame < frame);
            _pending.RemoveAll(r => r.sentFrame < frame);
            foreach (HTTPRequest request in due)
            {
                request.Finish();
                try
                {
                    request.Callback?.Invoke(request, request.Response);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
            foreach (WebSocket.WebSocket socket in sockets.ToArray()) socket.Deliver(frame);
        }
    }
}
