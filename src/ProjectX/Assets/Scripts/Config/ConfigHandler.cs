/*
 * Generic base for configuration singletons. Each subclass sets `_configRelativeURL` in `OnInit`,
 * which the constructor runs, and may also set `isProtobuf` or `loadAsync` there. `LoadConfig`
 * then reads the file as a `TextAsset`, either through a callback or synchronously, and passes the
 * asset to `OnLoadConfig`. A null path, a missing asset or null text all still reach
 * `OnLoadConfig` with null. In the base implementation, `configLoaded` therefore ends up true even
 * when nothing was parsed.
 */
using UnityEngine;
using System.Collections.Generic;
using Google.Protobuf;
using GameLib;


public abstract class ConfigHandler<T> : IConfigHandler where T : new()
{
    /// <summary>
    /// Created when the type is first used, by `new T()`, which runs the protected constructor and
    /// with it the subclass's `OnInit`.
    /// </summary>
    private static T _instance = new T();

    protected string _configRelativeURL;
    public bool isProtobuf;
    protected Dictionary<string, object> _config;
    public bool configLoaded { get; set; }
    public bool loadAsync { get; set; }

    public static T Instance
    {
        get { return _instance; }
    }

    protected ConfigHandler()
    {
        // Set before `OnInit`, so a subclass can switch to synchronous loading inside `OnInit`.
        loadAsync = true;
        OnInit();
    }

    public void LoadConfig()
    {
        Debug.Log("init " + typeof(T));
        // Cleared first so callers polling `configLoaded` wait for this load; in async mode it
        // only becomes true inside the callback.
        configLoaded = false;
        LoadConfig(_configRelativeURL);
    }

    protected void LoadConfig(string configRelativeURL)
    {
        // A null path skips file access entirely but still completes the load through
        // `OnLoadConfig(null)`.
        if (configRelativeURL == null)
        {
            OnLoadConfig(null);
            return;
        }
        if (loadAsync)
        {
            SingletonData<FileUtils>.Instance.LoadFromFileAsync<TextAsset>(configRelativeURL, (obj) =>
            {
                if (obj == null || obj.text == null)
                {
                    OnLoadConfig(null);
                    return;
                }
                OnLoadConfig(obj);
            });
        }
        else
        {
            TextAsset obj = SingletonData<FileUtils>.Instance.LoadFromFile<TextAsset>(configRelativeURL);
            if (obj == null || obj.text == null)
            {
                OnLoadConfig(null);
                return;
            }
            OnLoadConfig(obj);
        }
    }

    protected abstract void OnInit();

    /// <summary>
    /// Marks the config loaded before checking the asset, so null or protobuf input still counts as
    /// loaded. Non-protobuf text is XXTEA-decrypted and then parsed as JSON; on null input
    /// `_config` keeps its earlier value.
    /// </summary>
    protected virtual void OnLoadConfig(TextAsset textAsset)
    {
        configLoaded = true;
        if (!isProtobuf)
        {
            if (textAsset!= null)
            {
                Debug.Log("textAsset.text:" + textAsset.text);
                string config = XXTEA.Decrypt(textAsset.text, "YOUR_XXTEA_KEY");
                _config = JsonParse.DeserializeObject<Dictionary<string, object>>(config);
            }          
        }
    }

    public virtual void ChangeLanguage()
    {
    }

    public virtual void RemoveDelegate()
    { 
    }
}
