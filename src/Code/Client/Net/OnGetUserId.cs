/*
 * Callback type with no parameters that returns a user id string.
 */
namespace GameHTTP
{
    public delegate string OnGetUserId();
}
