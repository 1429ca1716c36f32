/*
 * Transport kinds. HTTPRequest uses HTTP; WebSocketRequest.CreateRequest sets WebSocket.
 */
namespace GameHTTP
{
    public enum ProtocolType
    {
        HTTP = 0,
        WebSocket = 1,
    }
}
