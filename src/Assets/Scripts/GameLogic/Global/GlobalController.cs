/*
 * Forwards each Unity lifecycle callback of its GameObject to the method with the same name on the
 * Global.Instance singleton. It also offers scene loading by SceneName, whose values are build
 * indexes, and it unloads unused Resources assets before calling an optional callback.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Global 挂在 GameObject 上的组件：把 Unity 的回调转给 Global，并负责场景加载与资源卸载
/// </summary>
public class GlobalController : MonoBehaviour
{
    void Awake()
    {
        Global.Instance.Awake();
    }

    void Start()
    {
        Global.Instance.Start();
    }

    void Update()
    {
        Global.Instance.Update();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        Global.Instance.OnApplicationPause(pauseStatus);
    }

    void OnApplicationFocus(bool focusStatus)
    {
        Global.Instance.OnApplicationFocus(focusStatus);
    }

    void OnDestroy()
    {
        Global.Instance.OnDestroy();
    }

    /// <summary>
    /// 加载新场景
    /// </summary>
    public void LoadNewScene(SceneName sceneIndex)
    {
        // The enum value is the build index; MAIN_SCENE, GameEducation and EDUCATION_SCENE all
        // load index 2.
        SceneManager.LoadScene((int)sceneIndex);
    }

    /// <summary>
    /// 卸载不用的资源，完成后回调
    /// </summary>
    public void UnloadUnusedAssets(Action callback)
    {
        Resources.UnloadUnusedAssets();
        if (callback != null)
        {
            callback();
        }
    }
}
