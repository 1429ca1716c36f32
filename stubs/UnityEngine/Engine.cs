// Stand-in for the Unity player's runtime services: the frame loop (EngineLoop, driven by the
// player program), Time, Application, Screen (a portrait phone screen), SystemInfo, Input and Debug
// (prints to the console's error stream, so that standard output carries the player's answers).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>The stand-in's frame loop: the player program calls RunFrame once a frame.</summary>
    public static class EngineLoop
    {
        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            SceneManagement.SceneManager.ApplyPendingLoad();
            foreach (MonoBehaviour mb in MonoBehaviour.live.ToArray())
            {
                if (mb.destroyed || !mb.isActiveAndEnabled || mb.started) continue;
                mb.started = true;
                mb.Send("Start");
            }
            foreach (MonoBehaviour mb in MonoBehaviour.live.ToArray())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) mb.Send("Update");
            foreach (MonoBehaviour mb in MonoBehaviour.live.ToArray())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) mb.Send("LateUpdate");
        }

        /// <summary>Sends an application message (OnApplicationPause, OnApplicationFocus, OnApplicationQuit) to every script.</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in MonoBehaviour.live.ToArray())
                if (!mb.destroyed) mb.Send(message, args);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>Game time since start: the stand-in's frames advance it, so that a session replays the same.</summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            time += deltaTime;
            frameCount++;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WSAPlayerX86 = 18, WSAPlayerX64 = 19,
        WSAPlayerARM = 20, tvOS = 31
    }

    public enum SystemLanguage { Chinese, English, ChineseSimplified, ChineseTraditional }

    public enum DeviceType { Handheld }

    public enum ScreenOrientation { Portrait = 1 }

    public static class Application
    {
        static string _persistentDataPath;

        /// <summary>
        /// Always LinuxPlayer, whatever machine runs it, where Unity reports the platform the
        /// player is actually running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string version { get; set; } = "1.0.0";
        public static string identifier { get; set; } = "com.standin.game";
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        /// <summary>The save folder; the player program sets it to a folder it makes.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                    _persistentDataPath = Path.Combine(Path.GetTempPath(), "standin-" + identifier);
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            // Unity's persistentDataPath is read-only; this stub lets the player program set it,
            // and each set calls PlayerPrefs.Reload.
            set { _persistentDataPath = value; PlayerPrefs.Reload(); }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                // Only Chinese is told apart here: any other UI culture gives English, where Unity
                // reports many more languages.
                if (c.TwoLetterISOLanguageName == "zh")
                    return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                return SystemLanguage.English;
            }
        }

        public static event Action quitting;

        /// <summary>
        /// Only prints the URL to the error stream, where Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Console.Error.WriteLine("[Application.OpenURL] " + url); }

        /// <summary>
        /// Unity's Quit ends the player; this stub only sends OnApplicationQuit, saves PlayerPrefs
        /// and raises quitting, and the program keeps running.
        /// </summary>
        public static void Quit()
        {
            EngineLoop.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
            quitting?.Invoke();
        }
    }

    /// <summary>A portrait phone screen.</summary>
    public static class Screen
    {
        /// <summary>
        /// Unity's Screen.width and height are read-only and report the real display; here they are
        /// settable and start at 1080 by 1920.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Stand-in Phone";
        public static DeviceType deviceType => DeviceType.Handheld;
        public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "device-id");
                if (!File.Exists(path)) File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(path).Trim();
            }
        }
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
    }

    public static class Debug
    {
        /// <summary>Set false to silence the game's log and warnings (the player does so unless asked); errors and exceptions always print.</summary>
        public static bool logEnabled = true;

        static void Write(string kind, object message, bool always = false)
        {
            if (logEnabled || always) Console.Error.WriteLine(kind + message);
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("[warning] ", message); }
        public static void LogError(object message) { Write("[error] ", message, true); }
        public static void LogException(Exception e) { Write("[exception] ", e, true); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write("[warning] ", string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write("[error] ", string.Format(format, args), true); }
    }

    /// <summary>The device's Java bridge: this machine is no Android device, so every call fails as it does off Android.</summary>
    public class AndroidJavaObject : IDisposable
    {
        protected AndroidJavaObject() { }
        public T Call<T>(string methodName, params object[] args) { throw new Exception("AndroidJavaObject: no Java VM"); }
        public T GetStatic<T>(string fieldName) { throw new Exception("AndroidJavaObject: no Java VM"); }
        public T CallStatic<T>(string methodName, params object[] args) { throw new Exception("AndroidJavaObject: no Java VM"); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { throw new Exception("AndroidJavaClass: no Java VM (" + className + ")"); }
    }
}
