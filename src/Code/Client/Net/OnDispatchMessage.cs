/*
 * Callback type that receives one WebSocketMessage to dispatch.
 */
namespace GameHTTP
{
    public delegate void OnDispatchMessage(WebSocketMessage message);
}
