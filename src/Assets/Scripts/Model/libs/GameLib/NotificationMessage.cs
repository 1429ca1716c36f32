/*
 * Immutable carrier that Post creates once and passes to every observer: the notification name,
 * the sender and an optional payload. All three are set in the constructor and are read-only
 * outside the class.
 */
namespace GameLib.NotificationCenter
{
    /// <summary>
    /// 通知消息：通知名、发送者与附带信息
    /// </summary>
    public class NotificationMessage
    {
        /// <summary>
        /// 通知名
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 发送者
        /// </summary>
        public object Source { get; private set; }

        /// <summary>
        /// 附带信息
        /// </summary>
        public object UserInfo { get; private set; }

        public NotificationMessage(string name, object source, object userInfo)
        {
            Name = name;
            Source = source;
            UserInfo = userInfo;
        }
    }
}
