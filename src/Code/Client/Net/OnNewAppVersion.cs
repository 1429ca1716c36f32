/*
 * A parameterless, void-returning callback type declared within the GameHTTP namespace.
 */
namespace GameHTTP
{
    public delegate void OnNewAppVersion();
}
