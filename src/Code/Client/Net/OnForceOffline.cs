/*
 * Declares a parameterless void callback type in the GameHTTP namespace.
 */
namespace GameHTTP
{
    public delegate void OnForceOffline();
}
