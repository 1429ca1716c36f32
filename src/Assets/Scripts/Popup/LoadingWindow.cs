/*
 * Full-screen modal loading overlay built directly on a FairyGUI Window. OnInit creates and sizes
 * the content pane, then subscribes to Unity scene events and the close notification. A loaded
 * scene records its name, and a later LoadingCloseWindowNotification hides the window only if that
 * name matches _sceneName.
 */
using GameLib.NotificationCenter;
using FairyGUI;
using LoadingUI;
using UnityEngine;
using UnityEngine.SceneManagement;


public class LoadingWindow : Window
{
    public const string LoadingCloseWindowNotification = "LoadingCloseWindowNotification";

    /// <summary>
    /// Scene the window waits for; only this default is set here, so the notification closes it
    /// only after the main scene loads.
    /// </summary>
    private SceneName _sceneName = SceneName.MAIN_SCENE;

    private BaseUISource _uiSource;

    /// <summary>
    /// Set by OnSceneLoaded; until some scene has loaded, the close notification does nothing.
    /// </summary>
    private bool _canClose;
    private string _closeName;

    private bool _isBang;

    private LoadingUI.LoadingNode _mainNode;

    public string PackageName
    {
        get;
        set;
    }
    public string ResourceName
    {
        get;
        set;
    }
    public LoadingWindow()
    {
        _uiSource = new BaseUISource(true, "LoadingUI", "CommonUI");
        AddUISource(_uiSource);
        PackageName = "LoadingUI";
        ResourceName = "LoadingNode";
    }

    public override void Dispose()
    {
        // SceneManager events are static, so without these removals they would keep calling the
        // window's handlers after it is gone.
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneUnloaded -= OnSceneUnloaded;
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        _uiSource.RemovePackage();
        onRemovedFromStage.Remove(OnRemovedFromStageEvent);
        NotificationCenter.Default.RemoveRegister(LoadingCloseWindowNotification, this);
        base.Dispose();
    }

    //--------------------------------- override ----------------------------------//

    protected override void OnInit()
    {
        base.OnInit();
        onRemovedFromStage.Add(OnRemovedFromStageEvent);
        GRoot.inst.modalLayer.alpha = 0.3f;
        modal = true;
        contentPane = UIPackage.CreateObject(PackageName, ResourceName).asCom;
        _isBang = Global.Instance.isBang;
        if (_isBang)
        {
            // With isBang set, the pane is shortened by the top and bottom insets and moved down
            // by the top inset, so it sits between them.
            contentPane.SetSize(GRoot.inst.size.x, GRoot.inst.size.y - ScreenParams.IphoneXTopHeight - ScreenParams.IphoneXBottomHeight);
            xy = new Vector2(0, ScreenParams.IphoneXTopHeight);
        }
        else
        {
            contentPane.size = GRoot.inst.size;
        }

        _mainNode = contentPane as LoadingNode;

        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnloaded;
        SceneManager.activeSceneChanged += OnActiveSceneChanged;

        NotificationCenter.Default.Register(LoadingCloseWindowNotification, this, (a) =>
        {
            if (_canClose)
            {
                // A scene loaded after the target replaces _closeName, and a notification then no
                // longer closes the window.
                if (_closeName != null && _closeName == ObjectConvert.toString(_sceneName))
                    ClosePopupWindow();
            }
        });
    }

    public void OnRemovedFromStageEvent()
    {
        SingletonData<PopupManager>.Instance.TriggerPopupOption(true);//关闭loading界面后，开放点击
    }

    private void ClosePopupWindow()
    {
        CloseAndDispose();
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        SceneName sceneOpened = (SceneName)scene.buildIndex;
        Debug.LogFormat("SceneLoaded buildIndex {0} mode {1}", sceneOpened, mode);
        _canClose = true;
        _closeName = ObjectConvert.toString(sceneOpened);
    }

    private void OnSceneUnloaded(Scene scene)
    {
        Debug.LogFormat("SceneUnloaded {0}", ((SceneName)scene.buildIndex).ToString());
    }

    private void OnActiveSceneChanged(Scene previousScene, Scene scene)
    {
        SceneName sceneOpened = (SceneName)scene.buildIndex;
        Debug.LogFormat("ActiveSceneChanged from {0} to {1}", ((SceneName)previousScene.buildIndex).ToString(), sceneOpened);
    }

    protected override void DoShowAnimation()
    {
        // No show animation: OnShown runs at once.
        OnShown();
    }

    protected override void DoHideAnimation()
    {
        // Hiding goes straight to CloseLoadingWindow, which hides the window and tells
        // PopupManager the loading window is closed.
        CloseLoadingWindow();
    }

    private void CloseLoadingWindow()
    {
        UnityEngine.Debug.Log("CloseLoadingWindow");
        CloseAndDispose();
        SingletonData<PopupManager>.Instance.CloseLoadingWindow();
    }

    void CloseAndDispose()
    {
        // Hides the window immediately through its root; Dispose is not called here.
        root.HideWindowImmediately(this);
    }
}
