/*
 * Declares another parameterless void callback type inside the GameHTTP namespace.
 */
namespace GameHTTP
{
    public delegate void OnGetToken();
}
