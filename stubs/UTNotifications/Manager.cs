// Stand-in for the UTNotifications plugin (local and push notifications): UTNotifications.Manager and
// ReceivedNotification. Nothing is shown on this machine and there is no push provider: the manager records
// what is scheduled (id, title, text, when, repeat interval), forgets what is cancelled, and keeps the badge.
// Notifications are allowed until the game turns them off (SetNotificationsEnabled(false)).
using System;
using System.Collections.Generic;

namespace UTNotifications
{
    public class ReceivedNotification
    {
        public readonly int id;
    }

    /// <summary>A notification waiting to be shown.</summary>
    class ScheduledNotification
    {
        public int id;
        public string title;
        public string text;
        public DateTime triggerTime;
        /// <summary>Seconds between repeats; 0 when it is shown once.</summary>
        public int intervalSeconds;
        public int badgeNumber;
    }

    public sealed class Manager
    {
        static Manager _instance;

        public static Manager Instance
        {
            get
            {
                if (_instance == null) _instance = new Manager();
                return _instance;
            }
        }

        readonly Dictionary<int, ScheduledNotification> _scheduled = new Dictionary<int, ScheduledNotification>();
        bool _initialized;
        bool _enabled = true;
        int _badge;

        /// <summary>Raised when a push provider hands out a registration id (no provider here).</summary>
        public event Action<string, string> OnSendRegistrationId;
        /// <summary>Raised when the player taps a notification (none is shown here).</summary>
        public event Action<ReceivedNotification> OnNotificationClicked;
        /// <summary>Raised when notifications arrive while the game runs (none is shown here).</summary>
        public event Action<IList<ReceivedNotification>> OnNotificationsReceived;

        public bool Initialize(bool willHandleReceivedNotifications, int startId, bool incrementalId)
        {
            _initialized = true;
            return true;
        }

        public bool NotificationsAllowed() => _enabled;

        public bool NotificationsEnabled() => _initialized && _enabled;

        public void SetNotificationsEnabled(bool enabled)
        {
            _enabled = enabled;
            if (!enabled) _scheduled.Clear();
        }

        public void SetBadge(int badgeNumber)
        {
            _badge = badgeNumber;
        }

        public void ScheduleNotification(int triggerInSeconds, string title, string text, int id,
            IDictionary<string, string> userData, string notificationProfile, int badgeNumber, ICollection<string> buttons)
        {
            ScheduleNotificationRepeating(triggerInSeconds, 0, title, text, id, userData, notificationProfile, badgeNumber, buttons);
        }

        public void ScheduleNotificationRepeating(int firstTriggerInSeconds, int intervalSeconds, string title, string text, int id,
            IDictionary<string, string> userData, string notificationProfile, int badgeNumber, ICollection<string> buttons)
        {
            if (!_enabled) return;
            _scheduled[id] = new ScheduledNotification
            {
                id = id,
                title = title,
                text = text,
                triggerTime = DateTime.UtcNow.AddSeconds(firstTriggerInSeconds),
                intervalSeconds = intervalSeconds,
                badgeNumber = badgeNumber,
            };
        }

        public void CancelNotification(int id)
        {
            _scheduled.Remove(id);
        }

        public void CancelAllNotifications()
        {
            _scheduled.Clear();
        }
    }
}
