/*
 * Wraps the UTNotifications manager to keep a single repeating daily login reminder (id 1)
 * scheduled and to react when notifications arrive or are clicked. Awake subscribes to the
 * manager's three events. When notifications are allowed, it also initializes the plugin and
 * cancels everything pending. HandleLogin, the registration-id callback and receipt of
 * notification 1 all lead to ScheduleLogin, which cancels id 1 and reschedules it from NTPManger's
 * ZeroTimeStamp and current time. A clicked notification is parked in _clickedNotification and
 * cleared right after HandleClickNotification passes it on, so the same click is not handled
 * twice.
 */
using UnityEngine;

public sealed class NotificationManager : SingletonData<NotificationManager>
{
    /// <summary>
    /// Seconds (12 hours); ScheduleLogin subtracts it from ZeroTimeStamp for the first daily slot
    /// and adds it to ZeroTimeStamp for the next day's slot.
    /// </summary>
    public const int LocalNotificationLoginTime = 43200;

    UTNotifications.ReceivedNotification _clickedNotification;

    #region Login
    public void HandleLogin()
    {
        // When notifications are not allowed, neither the reminder nor a parked click is
        // processed.
        if (!GetNotificationsAllowed())
            return;
        OnDidRegisterLocalNotification();
        HandleClickNotification();
    }

    public void HandleClickNotification()
    {
        if (_clickedNotification == null)
            return;

        ReceiveNotification(_clickedNotification);
        _clickedNotification = null;
    }

    public void ScheduleLogin()
    {
        // Removes any pending id-1 reminder first, so repeated calls leave at most the one
        // scheduled below.
        CancelNotification(1);

        // Returning here leaves the reminder cancelled, not merely unchanged.
        if (EducationUI.EducationNode.Instance == null)
            return;

        var text = Common.LocalizedStringForKey("LocalNotificationContentLogin{0}", true);

        int interval = 0;

        // Two candidate slots, 43200 and 14400 seconds before ZeroTimeStamp; the branches pick the
        // next one still ahead of the current time.
        var firstNotificationTime = NTPManger.Instance.ZeroTimeStamp - NotificationManager.LocalNotificationLoginTime;
        var secondNotificationTime = NTPManger.Instance.ZeroTimeStamp - 14400;
        if (NTPManger.Instance.time > firstNotificationTime)
        {
            if (NTPManger.Instance.time > secondNotificationTime)
            {
                // Both slots have passed, so it aims at ZeroTimeStamp plus 43200. For example, now
                // = Zero - 3600 gives interval 43200 + 3600 = 46800.
                interval = NTPManger.Instance.ZeroTimeStamp + NotificationManager.LocalNotificationLoginTime - NTPManger.Instance.time;
                Debug.Log("取第二天 中午 12点 的时间差 " + interval);
            }
            else
            {
                // Between the slots, e.g. now = Zero - 20000 gives interval (Zero - 14400) - (Zero
                // - 20000) = 5600.
                interval = secondNotificationTime - NTPManger.Instance.time;
                Debug.Log("取当天 晚上 8点 的时间差 " + interval);
            }
        }
        else
        {
            interval = firstNotificationTime - NTPManger.Instance.time;
            Debug.Log("取当天 中午 12点 的时间差 " + interval);
        }

        // Repeats every 86400 seconds from whichever slot fires first. The empty title is replaced
        // with the app name inside the called overload.
        CreateRepeatingScheduledNotifications(interval, 86400, string.Empty, text, 1);
    }
    #endregion

    public void ReceiveNotification(UTNotifications.ReceivedNotification notification)
    {
        Debug.Log("NotificationManager.ReceiveNotification : " + notification.id);
        // Only id 1 has a handler; rescheduling on receipt recomputes the next delay from the
        // current time.
        switch (notification.id)
        {
            case 1:
                ScheduleLogin();
                break;
            default:
                break;
        }
    }

    public void OnDidRegisterLocalNotification()
    {
        ScheduleLogin();
    }

    public void Register()
    {
    }

    protected override void   OnInit()
    {
    }

    public void Awake()
    {
        var manager = UTNotifications.Manager.Instance;
        // Subscriptions happen even when notifications are not allowed; only initialization and
        // cancelling depend on permission.
        manager.OnSendRegistrationId += SendRegistrationId;
        manager.OnNotificationClicked += OnNotificationClicked;
        manager.OnNotificationsReceived += OnNotificationsReceived;
        if (GetNotificationsAllowed())
        {
            Initialize();
            CancelAllNotifications();
        }
    }

    private void Initialize()
    {
        var manager = UTNotifications.Manager.Instance;
        var success = manager.Initialize(true, 0, false);
        Debug.Log("NotificationManager.UTNotifications Initialize: " + success);
        var enabled = manager.NotificationsEnabled();
        Debug.Log("NotificationManager.UTNotifications enabled: " + enabled);

        // The badge is reset only when plugin initialization reports success.
        if (success)
        {
            SetBadge(0);
        }
    }

    private void SetBadge(int count)
    {
        UTNotifications.Manager.Instance.SetBadge(count);
    }

    public bool GetNotificationsAllowed()
    {
        return UTNotifications.Manager.Instance.NotificationsAllowed();
    }

    void SendRegistrationId(string providerName, string registrationId)
    {
        // The identifier is only logged. The callback's real effect is rescheduling the login
        // reminder.
        var identifier = ModuleManager.GenerateGlobalUniqueIdentifier();
        Debug.Log("NotificationManager.Identifier " + identifier + " providerName " + providerName + " registrationId " + registrationId);

        OnDidRegisterLocalNotification();
    }

    private void OnNotificationClicked(UTNotifications.ReceivedNotification notification)
    {
        // Parked, then consumed at once by HandleClickNotification, which also clears it.
        _clickedNotification = notification;
        Debug.Log("NotificationManager.Click Notification id: " + _clickedNotification.id);
        HandleClickNotification();
    }

    private void OnNotificationsReceived(System.Collections.Generic.IList<UTNotifications.ReceivedNotification> receivedNotifications)
    {
        // Only the first notification of a batch is handled; an empty batch does nothing.
        if (receivedNotifications.Count > 0)
        {
            UTNotifications.ReceivedNotification rn = receivedNotifications[0];
            Debug.Log("NotificationManager.OnNotificationsReceived id: " + rn.id);
            ReceiveNotification(rn);
        }
    }

    public void UnregistersNotification()
    {
        UTNotifications.Manager.Instance.SetNotificationsEnabled(false);
    }

    public void CancelAllNotifications()
    {
        UTNotifications.Manager.Instance.CancelAllNotifications();
        SetBadge(0);
        Debug.Log("NotificationManager.CancelAllNotifications");
    }

    /// <summary>
    /// Unlike CancelAllNotifications, this is skipped when notifications are not allowed.
    /// </summary>
    public void CancelNotification(int id)
    {
        if (!GetNotificationsAllowed())
            return;

        UTNotifications.Manager.Instance.CancelNotification(id);
        Debug.Log("NotificationManager.CancelNotification:" + id);
    }

    private void RegisterNotifications()
    {
        Initialize();
    }

    public void CreateScheduledNotifications(int time, string title, string text, int id)
    {
        Debug.Log("NotificationManager.CreateScheduledNotifications in time: " + time);
        if (!GetNotificationsAllowed())
            return;

        // The title argument is always overwritten with the localized app name, and text is passed
        // through localization as a key.
        title = Common.LocalizedStringForKey("AppName", true);

        Debug.Log("NotificationManager.Manager.Instance.ScheduleNotification in time: " + time);
        UTNotifications.Manager.Instance.ScheduleNotification(time, title, Common.LocalizedStringForKey(text, false), id, null, "default", 1, null);
    }

    public void CreateRepeatingScheduledNotifications(int time, string title, string text, int id)
    {
        // Uses time both as the first delay and as the repeat period.
        CreateRepeatingScheduledNotifications(time, time, title, text, id);
    }

    public void CreateRepeatingScheduledNotifications(int firstTriggerInSeconds, int intervalSeconds, string title, string text, int id)
    {
        Debug.Log("NotificationManager.CreateRepeatingScheduledNotifications in firstTriggerInSeconds: " + firstTriggerInSeconds);
        Debug.Log("NotificationManager.CreateRepeatingScheduledNotifications in intervalSeconds: " + intervalSeconds);
        if (!GetNotificationsAllowed())
            return;

        title = Common.LocalizedStringForKey("AppName", true);

        UTNotifications.Manager.Instance.ScheduleNotificationRepeating(firstTriggerInSeconds, intervalSeconds, title, Common.LocalizedStringForKey(text, false), id, null, "default", 1, null);
    }

    public bool HasRegisterNotification()
    {
        return GetNotificationsAllowed();
    }
}
