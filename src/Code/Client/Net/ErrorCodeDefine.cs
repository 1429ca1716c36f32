/// <summary>
/// NoError is an alias of ServerErrorCode.OK, for comparing reply codes.
/// </summary>
public static class ErrorCodeDefine
{
    public const ServerErrorCode NoError = ServerErrorCode.OK;
}
