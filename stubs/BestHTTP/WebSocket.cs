// Stand-in for BestHTTP's WebSocket client (namespace BestHTTP.WebSocket), handed on to .NET's ClientWebSocket.
// The address goes to GAME_SERVER as every BestHTTP request does (ws:// for an http server, wss:// for https).
// Events run on the game's thread from HTTPUpdateDelegator's Update: the opening is waited for (at most
// InternalRequest.Timeout) on the frame after Open, then OnOpen or OnError / OnErrorDesc; messages, binary frames
// and the closing that have arrived by a frame are delivered in that frame, in arrival order.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);
    public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);
    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, UInt16 code, string message);
    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);
    public delegate void OnWebSocketErrorDescriptionDelegate(WebSocket webSocket, string reason);

    public class WebSocket
    {
        readonly ClientWebSocket _socket = new ClientWebSocket();
        readonly ConcurrentQueue<Action> _events = new ConcurrentQueue<Action>();
        readonly CancellationTokenSource _stop = new CancellationTokenSource();
        Task _connect;
        int _openFrame = -1;
        Stopwatch _openClock;
        bool _closing;

        public OnWebSocketOpenDelegate OnOpen;
        public OnWebSocketMessageDelegate OnMessage;
        public OnWebSocketBinaryDelegate OnBinary;
        public OnWebSocketClosedDelegate OnClosed;
        public OnWebSocketErrorDelegate OnError;
        public OnWebSocketErrorDescriptionDelegate OnErrorDesc;

        public WebSocket(Uri uri)
        {
            Uri = uri;
            InternalRequest = new HTTPRequest(uri, HTTPMethods.Get, null);
        }

        public Uri Uri { get; private set; }

        /// <summary>The opening handshake's request: its Timeout bounds the opening; a refused upgrade leaves its Response.</summary>
        public HTTPRequest InternalRequest { get; private set; }

        /// <summary>Whether to send pings from a thread of its own; ClientWebSocket keeps the connection alive itself.</summary>
        public bool StartPingThread { get; set; }

        public bool IsOpen => !_closing && _socket.State == WebSocketState.Open;

        public void Open()
        {
            if (_connect != null) return;
            // With StartPingThread set, this stub starts no thread: keep-alive is
            // ClientWebSocket's own, which, with no KeepAliveTimeout set, sends unsolicited pong
            // frames every 10 seconds rather than the ping frames BestHTTP's ping thread sends.
            if (StartPingThread) _socket.Options.KeepAliveInterval = TimeSpan.FromSeconds(10);
            _socket.Options.CollectHttpResponseDetails = true;
            CancellationTokenSource timeout = new CancellationTokenSource(InternalRequest.Timeout);
            _connect = _socket.ConnectAsync(HTTPManager.Redirect(Uri, true), timeout.Token);
            _openFrame = Time.frameCount;
            _openClock = Stopwatch.StartNew();
            HTTPUpdateDelegator.CheckInstance();
            HTTPUpdateDelegator.sockets.Add(this);
        }

        public void Send(string message)
        {
            if (!IsOpen) return;
            byte[] bytes = Encoding.UTF8.GetBytes(message);
            _socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, _stop.Token).Wait();
        }

        public void Close()
        {
            if (_closing) return;
            _closing = true;
            if (_socket.State == WebSocketState.Open)
            {
                try
                {
                    _socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Bye!", CancellationToken.None).Wait(InternalRequest.Timeout);
                }
                catch (AggregateException)
                {
                }
            }
            else
            {
                _stop.Cancel();
            }
        }

        /// <summary>Called by HTTPUpdateDelegator every frame: the opening's outcome first, then what has arrived.</summary>
        internal void Deliver(int frame)
        {
            if (_openFrame >= 0 && _openFrame < frame)
            {
                _openFrame = -1;
                TimeSpan left = InternalRequest.Timeout - _openClock.Elapsed;
                bool done;
                try
                {
                    done = left > TimeSpan.Zero && _connect.Wait(left);
                }
                catch (AggregateException)
                {
                    done = true;
                }
                if (done && _connect.IsCompletedSuccessfully)
                {
                    InternalRequest.State = HTTPRequestStates.Finished;
                    OnOpen?.Invoke(this);
                    _ = Receive();
                }
                else
                {
                    Exception e = !done || _connect.IsCanceled ? new TimeoutException("WebSocket opening timed out") : _connect.Exception.InnerException;
                    InternalRequest.State = done && !_connect.IsCanceled ? HTTPRequestStates.Error : HTTPRequestStates.ConnectionTimedOut;
                    InternalRequest.Exception = e;
                    if (_socket.HttpStatusCode != 0)
                        InternalRequest.Response = new HTTPResponse((int)_socket.HttpStatusCode, _socket.HttpStatusCode.ToString(), null);
                    HTTPUpdateDelegator.sockets.Remove(this);
                    OnError?.Invoke(this, e);
                    OnErrorDesc?.Invoke(this, e.Message);
                    return;
                }
            }
            while (_events.TryDequeue(out Action a)) a();
        }

        async Task Receive()
        {
            byte[] buffer = new byte[8192];
            MemoryStream message = new MemoryStream();
            try
            {
                while (true)
                {
                    WebSocketReceiveResult r = await _socket.ReceiveAsync(new ArraySegment<byte>(buffer), _stop.Token).ConfigureAwait(false);
                    if (r.MessageType == WebSocketMessageType.Close)
                    {
                        ushort code = (ushort)(r.CloseStatus ?? WebSocketCloseStatus.NormalClosure);
                        string reason = r.CloseStatusDescription ?? string.Empty;
                        if (_socket.State == WebSocketState.CloseReceived)
                            await _socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None).ConfigureAwait(false);
                        _events.Enqueue(() =>
                        {
                            HTTPUpdateDelegator.sockets.Remove(this);
                            OnClosed?.Invoke(this, code, reason);
                        });
                        return;
                    }
                    message.Write(buffer, 0, r.Count);
                    if (!r.EndOfMessage) continue;
                    byte[] bytes = message.ToArray();
                    message.SetLength(0);
                    if (r.MessageType == WebSocketMessageType.Text)
                    {
                        string text = Encoding.UTF8.GetString(bytes);
                        _events.Enqueue(() => OnMessage?.Invoke(this, text));
                    }
                    else
                    {
                        _events.Enqueue(() => OnBinary?.Invoke(this, bytes));
                    }
                }
            }
            catch (Exception e)
            {
                _events.Enqueue(() =>
                {
                    HTTPUpdateDelegator.sockets.Remove(this);
                    if (_closing)
                    {
                        OnClosed?.Invoke(this, (ushort)WebSocketCloseStatus.NormalClosure, string.Empty);
                        return;
                    }
                    OnError?.Invoke(this, e);
                    OnErrorDesc?.Invoke(this, e.Message);
                });
            }
        }
    }
}
