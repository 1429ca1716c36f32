/*
 * Callback type with no parameters, used for a failed connection.
 */
namespace GameHTTP
{
    public delegate void OnConnectFail();
}
