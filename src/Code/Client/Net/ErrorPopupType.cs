/*
 * Alert or None. HTTPRequest skips the error popup when None.
 */
namespace GameHTTP
{
    public enum ErrorPopupType
    {
        Alert = 0,
        None = 1,
    }
}
