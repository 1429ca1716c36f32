/*
 * Opens the device mail client with a prefilled message to the support address, either at once or
 * after a popup with only a confirm button. Both paths end in openMail, which builds a mailto URL.
 */
using System;
using CommonUI;
using UnityEngine;

// 邮件反馈: 打开邮件(mailto:)给客服
public static class Feedback
{
    public const string FeedbackEmail = "support@peakxgames.com";

    // 直接打开反馈邮件, content为邮件正文
    public static void mailFeedback(string content = null)
    {
        // The localized format must keep {0}, which is where the localized app name goes.
        string subject = string.Format(Common.LocalizedStringForKey("{0} feedback"), Common.LocalizedStringForKey("AppName"));
        openMail(subject, content);
    }

    // 先弹窗说明(desc), 确定后打开反馈邮件
    public static void sendFeedback(string subject, string desc, string content, string title, string cancelTitle, string okTitle)
    {
        SimpleAlertWindow window = new SimpleAlertWindow(title, desc, SimpleAlertWindowType.ConfirmBtn, () =>
        {
            openMail(subject, content);
        }, null, okTitle);
        SingletonData<PopupManager>.Instance.ShowWindow(window);
    }

    private static void openMail(string subject, string content)
    {
        // Subject and body are percent-encoded, with nulls becoming empty, so spaces and & cannot
        // break the query.
        string url = string.Format("mailto:{0}?subject={1}&body={2}", FeedbackEmail, Uri.EscapeDataString(subject ?? string.Empty), Uri.EscapeDataString(content ?? string.Empty));
        Application.OpenURL(url);
    }
}
