/*
 * Transition popup that covers a scene or window change and closes itself once the change is done.
 * After a 0.1-second background fade, OnShown calls loadTransition, which hides the other popups.
 * A Scene transition first loads LOADING_SCENE. When that scene loads, unused assets are unloaded
 * and _sceneName is loaded, and loading any other scene sets _canClose. A Window transition only
 * unloads unused assets and then sets _canClose itself. Closing happens in checkCloseWindow,
 * reached from that path or from TransitionCloseWindowNotification, and waits 0.25 seconds.
 */
using DG.Tweening;
using FairyGUI;
using GameLib.NotificationCenter;
using TransitionUI;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Values for TransitionWindow's type argument: Scene goes through LOADING_SCENE, while Window
/// skips any scene load.
/// </summary>
public class TransitionType
{
    public const int Scene = 0;
    public const int Window = 1;
}

public class TransitionWindow : PopupWindow<TransitionNode>
{
    public const string TransitionCloseWindowNotification = "TransitionCloseWindowNotification";

    private int _type;
    private bool _canClose;
    private BaseUISource _uiSource;

    /// <summary>
    /// Target scene, loaded once LOADING_SCENE is up; it defaults to the education scene.
    /// </summary>
    private SceneName _sceneName = SceneName.EDUCATION_SCENE;

    public TransitionWindow(SceneName sceneName = SceneName.EDUCATION_SCENE, int type = TransitionType.Scene)
    {
        _sceneName = sceneName;
        _type = type;
        _uiSource = new BaseUISource(true, "TransitionUI");
        Debug.Log("Profile TransitionWindow Construct " + Time.realtimeSinceStartup);
        AddUISource(_uiSource);
        Debug.Log("Profile TransitionWindow AddUISource " + Time.realtimeSinceStartup);
        ClosePopupTriggerGuide = false;
        PackageName = "TransitionUI";
        ResourceName = "TransitionNode";
        NeedCheckIsBang = true;
    }

    public override void Dispose()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneUnloaded -= OnSceneUnloaded;
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        _uiSource.RemovePackage();
        NotificationCenter.Default.RemoveRegister(TransitionCloseWindowNotification, this);
        base.Dispose();
    }

    //--------------------------------- override ----------------------------------//

    protected override void OnInit()
    {
        Debug.Log("Profile TransitionWindow OnInit " + Time.realtimeSinceStartup);
        base.OnInit();
        ProhibitAppQuit = false;
        CanAppQuit = false;
        Debug.Log("Profile TransitionWindow base OnInit " + Time.realtimeSinceStartup);
        HasBackgroundAlphaChannel = false;
        // Cleared on each init, so a notification that arrives before the target scene loads has
        // no effect.
        _canClose = false;
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnloaded;
        SceneManager.activeSceneChanged += OnActiveSceneChanged;
        NotificationCenter.Default.Register(TransitionCloseWindowNotification, this, (a) =>
        {
            checkCloseWindow();
        });
    }

    protected override void OnShown()
    {
        base.OnShown();

        if (_sceneName == SceneName.EDUCATION_SCENE)
        {
            loadTransition();
        }
        else
        {
            loadTransition();
        }
    }

    protected override void DoShowAnimation()
    {
        // The background starts at 0.8 alpha and fades to opaque over 0.1 seconds. Only then does
        // OnShown start the transition, so the screen is covered before other windows are hidden.
        _mainNode.bg.alpha = 0.8f;
        var sequence = FairyGUIAction.CreateSequence(this);
        sequence.Append(GObjectConvert.DoTweenFade(_mainNode.bg, 1f, 0.1f));
        sequence.AppendCallback(() =>
        {
            OnShown();
        });
    }

    protected override void DoHideAnimation()
    {
        _mainNode.bg.alpha = 1f;
        var sequence = FairyGUIAction.CreateSequence(this);
        sequence.Append(GObjectConvert.DoTweenFade(_mainNode.bg, 1f, 0.1f));

        sequence.AppendCallback(() =>
        {
            HideImmediately();
        });
    }

    private void closePopupWindow()
    {
        ClosePopupWindow(false, true);
    }

    private void OnSceneUnloaded(Scene scene)
    {
        Debug.Log("Profile TransitionWindow OnSceneUnloaded " + Time.realtimeSinceStartup);
        Debug.LogFormat("SceneUnloaded {0}", ((SceneName)scene.buildIndex).ToString());
    }

    private void OnActiveSceneChanged(Scene previousScene, Scene scene)
    {
        Debug.Log("Profile TransitionWindow OnActiveSceneChanged " + Time.realtimeSinceStartup);
        SceneName sceneOpened = (SceneName)scene.buildIndex;
        Debug.LogFormat("ActiveSceneChanged from {0} to {1}", ((SceneName)previousScene.buildIndex).ToString(), sceneOpened);
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        SceneName sceneOpened = (SceneName)scene.buildIndex;
        Debug.Log("Profile TransitionWindow OnSceneLoaded " + Time.realtimeSinceStartup);
        Debug.LogFormat("SceneLoaded buildIndex {0} mode {1}", sceneOpened, mode);
        // The target scene loads only after the loading scene is up and unused assets are
        // released. The next sceneLoaded for any other scene marks the window closable.
        if (sceneOpened == SceneName.LOADING_SCENE)
        {
            Global.Instance.UnloadUnusedAssets(() =>
            {
                Global.Instance.LoadNewScene(_sceneName);
            });
        }
        else
        {
            _canClose = true;
        }
    }

    private void loadTransition()
    {
        // Other popups are hidden through PopupManager, with this window passed in, before the
        // change starts.
        SingletonData<PopupManager>.Instance.HideAllWindow(this);
        if (_type == TransitionType.Scene)
        {
            Global.Instance.LoadNewScene(SceneName.LOADING_SCENE);
        }
        else
        {
            Global.Instance.UnloadUnusedAssets(() =>
            {
                loadNewSceneWindow();
            });
        }
    }

    private void loadNewSceneWindow()
    {
        // The Window path sets _canClose and closes by itself, without waiting for the
        // notification.
        _canClose = true;
        checkCloseWindow();
    }

    private void checkCloseWindow()
    {
        // Both branches wait 0.25 seconds and then call ClosePopupWindow(false, true); without
        // _canClose the call does nothing.
        if (_canClose)
        {
            if (_sceneName == SceneName.EDUCATION_SCENE)
            {
                var sequence = FairyGUIAction.CreateSequence(this);
                sequence.AppendInterval(0.25f);
                sequence.OnComplete(() =>
                {
                    closePopupWindow();
                });
            }
            else
            {
                var sequence = FairyGUIAction.CreateSequence(this);
                sequence.AppendInterval(0.25f);
                sequence.OnComplete(closePopupWindow);
            }
        }
    }
}
