/*
 * NoError is an alias of ServerErrorCode.OK, the same as ErrorCodeDefine.
 */
namespace GameHTTP
{
    public static class WebSocketError
    {
        public const ServerErrorCode NoError = ServerErrorCode.OK;
    }
}
