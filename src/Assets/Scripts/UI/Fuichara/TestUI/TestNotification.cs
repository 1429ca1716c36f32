/*
 * Holds the CopyUserId notification name as a string constant.
 */
namespace TestUI
{
    /// <summary>
    /// 通知
    /// </summary>
    public class TestNotification
    {
        public const string CopyUserId = "CopyUserId";
    }
}
