/*
 * Indicator modes for a request; HTTPRequest.Reset defaults to Delay.
 */
namespace GameHTTP
{
    public enum ActivityIndicatorType
    {
        Always = 0,
        Delay = 1,
        None = 2,
    }
}
