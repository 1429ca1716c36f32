using FairyGUI;

public interface IPopupWindow
{
    GComponent MainNode { get; }

    bool HasBackgroundAlphaChannel { get; set; }

    string ResourceName { get; set; }

    float BackgroundAlpha { get; set; }

    bool OnShowWindow { get; set; }

    void reloadTopResource();
}
