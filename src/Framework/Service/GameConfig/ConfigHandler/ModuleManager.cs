/*
 * Builds registries of module singletons from a JSON module list and passes reload, clear,
 * language and database calls on to them. OnInit names the list file and creates two maps keyed by
 * module name. OnLoadConfig refills both maps, so each broadcast method reaches only the modules
 * from the latest load. A class can land in both maps when its entry has both a configPath and a
 * tableName. The static helpers derive an Android device id and fall back to a random GUID kept in
 * PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;

public sealed class ModuleManager : ConfigHandler<ModuleManager>
{
    /// <summary>
    /// Module name to the config handler of the class named in its entry; filled only for entries
    /// with a non-empty configPath.
    /// </summary>
    private Dictionary<string, IConfigHandler> _moduleConfigs;
    /// <summary>
    /// Module name to data handler, filled only for entries with a non-empty tableName; the reload,
    /// clear, DropDB and language methods iterate this map.
    /// </summary>
    private Dictionary<string, IDataHandler> _moduleDatas;

    public Dictionary<string, IConfigHandler> moduleConfigs
    {
        get
        {
            return _moduleConfigs;
        }
    }

    public Dictionary<string, IDataHandler> moduleDatas
    {
        get
        {
            return _moduleDatas;
        }
    }

    protected override void OnInit()
    {
        _configRelativeURL = "module.json";
        _moduleConfigs = new Dictionary<string, IConfigHandler>();
        _moduleDatas = new Dictionary<string, IDataHandler>();
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        // Clearing first lets a repeated load rebuild the maps; without it, Dictionary.Add would
        // throw for modules already present.
        _moduleConfigs.Clear();
        _moduleDatas.Clear();

        var c = DictionaryConvert.listValue<string, object>(_config, "config");
        foreach (var item in c)
        {
            var dic = item.toDictionary();
            var cs = DictionaryConvert.stringValue(dic, "class");
            var module = DictionaryConvert.stringValue(dic, "module");
            var config = DictionaryConvert.stringValue(dic, "configPath");
            // The singleton is read from the static Instance property of the type that
            // Type.GetType resolves from the class string.
            var moduleT = Type.GetType(cs);
            if (!string.IsNullOrEmpty(config))
            {
                IConfigHandler v;
                // A module already registered as a config handler ends processing of this entry,
                // so its tableName is skipped too; the first entry per module wins.
                if (_moduleConfigs.TryGetValue(module, out v))
                {
                    continue;
                }
                IConfigHandler c0 = moduleT.getStaticProperty<IConfigHandler>("Instance");
                _moduleConfigs.Add(module, c0);
            }

            var tableName = DictionaryConvert.stringValue(dic, "tableName");

            IDataHandler iv;
            // Data registration has its own duplicate check, so a later entry for the same module
            // is ignored here.
            if (!string.IsNullOrEmpty(tableName) && !_moduleDatas.TryGetValue(module, out iv))
            {
                IDataHandler c0 = moduleT.getStaticProperty<IDataHandler>("Instance");
                _moduleDatas.Add(module, c0);
            }
        }
    }

    public void ReloadGameData()
    {
        UserDefaultsDataHandler.Instance.ReloadUserData();
        foreach (var keyValue in _moduleDatas)
        {
            keyValue.Value.ReloadUserData();
        }
        // The stored version is rewritten only when it is missing or differs from
        // Application.version, as after an app update.
        var cacheVersion = Common.StringFromUserDefaults("AppVersion");
        var appVersion = Application.version;
        if(string.IsNullOrEmpty(cacheVersion) || !cacheVersion.Equals(appVersion))
        {
            Common.SetStringToUserDefaults(appVersion, "AppVersion");
        }
    }

    public void ClearGameDataByPrefix()
    {
        foreach(var keyValue in _moduleDatas)
        {
            keyValue.Value.ClearGameDataByPrefix();
        }
    }    

    public void ReloadGameConfigByPrefix()
    {
        foreach (var keyValue in _moduleDatas)
        {
            keyValue.Value.ReloadConfigByPrefix();
        }
    }

    public void ReloadGameDataByPrefix()
    {
        foreach (var keyValue in _moduleDatas)
        {
            keyValue.Value.ReloadUserDataByPrefix();
        }
    }

	public void DropDB()
	{
        if (!ObjectConvert.isNull(_moduleDatas))
        {
            foreach (var keyValue in _moduleDatas)
            {
                if (!ObjectConvert.isNull(keyValue.Value))
                {
                    keyValue.Value.DropDB();
                }
            }
        }
    }

    /// <summary>
    /// 測試用的切語言，避免重啟
    /// </summary>
    public override void ChangeLanguage()
    {
        // Data handlers switch language before config handlers, and the date formatter goes last.
        foreach (var keyValue in _moduleDatas)
        {
            if (!ObjectConvert.isNull(keyValue.Value))
            {
                keyValue.Value.ChangeLanguage();
            }
        }
        foreach (var keyValue in _moduleConfigs)
        {
            if (!ObjectConvert.isNull(keyValue.Value))
            {
                keyValue.Value.ChangeLanguage();
            }
        }
        DateTimeFormatter.ChangeLanguage();
    }

    /// <summary>
    /// Returns the lowercase hex MD5 of the input's Encoding.Default bytes: 16 bytes give 32
    /// characters. An empty input returns empty without hashing.
    /// </summary>
    static string GetMd5Hash(string input)
    {
        if(input == "")
        {
            return "";
        }
        var md5 = System.Security.Cryptography.MD5.Create();
        byte[] hashCode = md5.ComputeHash(System.Text.Encoding.Default.GetBytes(input));
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hashCode.Length; i++)
        {
            sb.Append(hashCode[i].ToString("x2"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// The read default for the MAC: it is kept when the sysfs read fails, and a result equal to it
    /// triggers the GUID fallback.
    /// </summary>
    public const string DefaultMacString = "00000000000000000000000000000000";

    /// <summary>
    /// Tries the telephony device id, then ANDROID_ID, then the wlan0 MAC, and returns the MD5 hex
    /// of the value found; any exception escaping the chain returns the persisted GUID instead.
    /// </summary>
    public static string GenerateGlobalUniqueIdentifier()
    {
        try
        {
            string result = "";
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass jc = new AndroidJavaClass("android.content.Context");
            string TELEPHONY_SERVICE = jc.GetStatic<string>("TELEPHONY_SERVICE");
            AndroidJavaObject telephonyManager = currentActivity.Call<AndroidJavaObject>("getSystemService", TELEPHONY_SERVICE);
            // ANDROID_ID is consulted only when getDeviceId throws; a null or empty id without an
            // exception goes straight to the MAC file.
            bool fetchDeviceIdFailed = false;
            try
            {
                result = telephonyManager.Call<string>("getDeviceId");
            }
            catch
            {
                fetchDeviceIdFailed = true;
            }

            if (result == null)
            {
                result = "";
            }

            if (fetchDeviceIdFailed)
            {
                AndroidJavaClass settings = new AndroidJavaClass("android.provider.Settings$Secure");
                string ANDROID_ID = settings.GetStatic<string>("ANDROID_ID");
                AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
                result = settings.CallStatic<string>("getString", contentResolver, ANDROID_ID);

                if (result == null)
                {
                    result = "";
                }
            }

            if (result == "")
            {
                string mac = DefaultMacString;
                try
                {
                    StreamReader sr = new StreamReader("/sys/class/net/wlan0/address");
                    mac = sr.ReadLine();
                    sr.Close();
                }
                catch (Exception e)
                {
                    Debug.LogWarning(e);
                }

                result = mac.Replace(":", "");
            }

            // A result equal to the default, as after a failed file read, is not hashed; the
            // persisted GUID is returned instead.
            if (result == DefaultMacString)
            {
                return GetDeviceUniqueIdentifier();
            }

            return GetMd5Hash(result);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e);
            return GetDeviceUniqueIdentifier();
        }
    }

    public const string DeviceUuidString = "DeviceUuidString";

    /// <summary>
    /// Returns the GUID stored under DeviceUuidString, creating and saving one on first call so
    /// later calls return the same value; unlike the hardware path, it is not hashed.
    /// </summary>
    public static string GetDeviceUniqueIdentifier()
    {
        if(PlayerPrefs.HasKey(DeviceUuidString)) {
            return PlayerPrefs.GetString(DeviceUuidString);
        }

        string result = Guid.NewGuid().ToString();
        PlayerPrefs.SetString(DeviceUuidString, result);
        PlayerPrefs.Save();

        return result;
    }

}
