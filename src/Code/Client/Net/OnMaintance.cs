/*
 * Callback type that receives an int restore time for maintenance.
 */
namespace GameHTTP
{
    public delegate void OnMaintance(int restoreTime);
}
