/*
 * Members a popup window exposes: root component, background settings, resource name, reload hook.
 */
using FairyGUI;

public interface IPopupWindow
{
    GComponent MainNode { get; }

    bool HasBackgroundAlphaChannel { get; }

    string ResourceName { get; }

    float BackgroundAlpha { get; }

    bool OnShowWindow { get; }

    void reloadTopResource();
}
