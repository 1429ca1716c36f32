/*
 * GameHTTP callback type with no parameters and no return value.
 */
namespace GameHTTP
{
    public delegate void OnRestart();
}
