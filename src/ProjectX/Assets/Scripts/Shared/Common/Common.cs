using System;
using UnityEngine;
using System.IO;
using UnityEngine.Networking;
using FairyGUI;
using System.Collections.Generic;
using GameLib;
using GameLib.NotificationCenter;

public sealed class Common
{
    public static List<string> IPhoneDeviceTypeList = new List<string>()
    {
        IPhone10Name3,
        IPhone10Name6,
        IPhone11Name8,
        IPhone11Name2,
        IPhone11Name4,
        IPhone11Name6,
    };

    // [ADD] add constants for new data storage
    public const string AppLanguage = "AppLanguage";
    public const string SysLanguage = "SysLanguage";

    public static List<string> LanguageList = new List<string>()
    {
        LanguageZH,
        LanguageEN,
        LanguageZH_H
    };

    public const string HighlightLayer = "21";
    public const string AllHighlightLayer = "30";


    public const string LanguageZH = "zh_CN";
    public const string LanguageZH_H = "zh_Hant";
    public const string LanguageEN = "en";
    public const string LanguageDE = "de";
    public const string LanguageES = "es";
    public const string LanguagePT = "pt";
    public const string LanguageFR = "fr";

    public const string IPhone10Name3 = "iPhone10,3";
    public const string IPhone10Name6 = "iPhone10,6";
    public const string IPhone11Name2 = "iPhone11,2";
    public const string IPhone11Name4 = "iPhone11,4";
    public const string IPhone11Name6 = "iPhone11,6";
    public const string IPhone11Name8 = "iPhone11,8";
    public const string IPhone12Name1 = "iPhone12,1";
    public const string IPhone12Name3 = "iPhone12,3";
    public const string IPhone12Name5 = "iPhone12,5";

    public static void Log(string log)
    {
        Debug.Log("*************** game log " + log);
    }

    public static void PropertyTestLog(string log)
    {
        if (CommonConfig.IsProduction())
        {
            return;
        }
        Debug.Log(log + Time.realtimeSinceStartup);
    }

    public static void PrintDataToJsonString(object data)
    {
        string json = JsonParse.SerializeObject(data);
        Debug.Log("PrintDataToJsonString string:" + json);
    }

    public static bool CheckIsTopBang()
    {
        Debug.Log("SystemInfo.deviceModel " + SystemInfo.deviceModel);

        return IPhoneDeviceTypeList.Contains(SystemInfo.deviceModel);
    }

    /// <summary>通过文本长度,以及设置的最大长度,计算出一个合适的字体大小</summary>
    /// <remarks>下限不做处理,由外部逻辑判断是否显示异常</remarks>
    /// <returns>
    /// 合适的字体大小
    /// </returns>
    /// <param name="str">需要计算的文本.</param> 
    /// <param name="maxFontSize">设置的字体大小.</param>
    /// <param name="maxLength">设置的最大长度.</param>
    public static int FontSizeCompute(string str, float maxFontSize, int maxLength)
    {       
        var strLength = str.Length;
        // 文本长度超过设置的最大长度则使用偏移值计算出一个合适的字体大小
        return (int)Math.Round((strLength <= maxLength ? maxFontSize : ((maxFontSize * maxLength) / strLength))*1.2, 0);
    }

    /// <summary>
    /// 检查是否保存
    /// </summary>
    public static bool ContainsUserDefaults(string key)
    { 
        return DataHandler<UserDefaultsDataHandler>.Instance.GetUserData(key) != null;
    }

    /// <summary>
    /// 从保存中删除
    /// </summary>
    /// <param name="key">文本key.</param> 
    public static void RemoveObjectFromUserDefaults(string key)
    { 
        DataHandler<UserDefaultsDataHandler>.Instance.DelUserData(key);
    }    
    /// <summary>
    /// 存入字符串
    /// </summary>
    /// <param name="value">存入的值.</param> 
    /// <param name="key">存入的键.</param> 
    public static void SetStringToUserDefaults(string value, string key)
    {
        DataHandler<UserDefaultsDataHandler>.Instance.SetUserData(key, value, true);
    }
    /// <summary>
    /// 从保存中读取字符串
    /// </summary>
    public static string StringFromUserDefaults(string key)
    { 
        return ObjectConvert.toString(DataHandler<UserDefaultsDataHandler>.Instance.GetUserData(key), null);
    }
    /// <summary>
    /// 存入BOOL
    /// </summary>
    /// <param name="value">存入的值.</param> 
    /// <param name="key">存入的键.</param> 
    public static void SetBoolToUserDefaults(bool value, string key)
    {
        DataHandler<UserDefaultsDataHandler>.Instance.SetUserData(key, value, true);
    }
    /// <summary>
    /// 从保存中读取BOOL
    /// </summary>
    public static bool BoolFromUserDefaults(string key)
    {
        return ObjectConvert.toBool(DataHandler<UserDefaultsDataHandler>.Instance.GetUserData(key), false);
    }
    /// <summary>
    /// 存入INT
    /// </summary>
    /// <param name="value">存入的值.</param> 
    /// <param name="key">存入的键.</param> 
    public static void SetIntegerToUserDefaults(int value, string key)
    {
        DataHandler<UserDefaultsDataHandler>.Instance.SetUserData(key, value, true);
    }

    /// <summary>
    /// 从保存中读取INT
    /// </summary>
    public static int IntegerFromUserDefaults(string key)
    {
        return ObjectConvert.toInt(DataHandler<UserDefaultsDataHandler>.Instance.GetUserData(key), 0);
    }

    /// <summary>
    /// 存入float
    /// </summary>
    /// <param name="value">存入的值.</param> 
    /// <param name="key">存入的键.</param> 
    public static void SetFloatToUserDefaults(float value, string key)
    {
        DataHandler<UserDefaultsDataHandler>.Instance.SetUserData(key, value, true);
    }

    /// <summary>
    /// 从保存中读取float
    /// </summary>
    public static float FloatFromUserDefaults(string key)
    {
        return ObjectConvert.toFloat(DataHandler<UserDefaultsDataHandler>.Instance.GetUserData(key), 0f);
    }

    /// <summary>
    /// 存入object
    /// </summary>
    public static void SetObjectToUserDefaults(object value, string key)
    {
        DataHandler<UserDefaultsDataHandler>.Instance.SetUserData(key, value, true);
    }

    /// <summary>
    /// 从保存中读取object
    /// </summary>
    public static object ObjectFromUserDefaults(string key)
    {
        return DataHandler<UserDefaultsDataHandler>.Instance.GetUserData(key);
    }

    public static void SetCurrentLanguage(string language)
    {
        // save current app language
        SetStringToUserDefaults(language, AppLanguage);
    }

    public static void SetSystemLanguage(string language)
    {
        // save current system language
        SetStringToUserDefaults(language, SysLanguage);
    }

    public static string GetCurrentLanguage()
    {
        string appLanguage = StringFromUserDefaults(AppLanguage);
        string systemLanguage = getCurrentSystemLanguage();
        string sysLanguage = StringFromUserDefaults(SysLanguage);

        // Set default language to system language
        if (string.IsNullOrEmpty(sysLanguage))
        {
            sysLanguage = systemLanguage;
            SetSystemLanguage(sysLanguage);
        }
        else if (sysLanguage != systemLanguage)
        {
            // when system language changes, the `appLanguage` follow `systemLanguage`
            sysLanguage = systemLanguage;
            SetSystemLanguage(sysLanguage);
            appLanguage = systemLanguage;
            SetCurrentLanguage(appLanguage);
        }

        // Set default language to system language
        if (string.IsNullOrEmpty(appLanguage))
        {
            appLanguage = systemLanguage;
            SetCurrentLanguage(appLanguage);
        }

        // fix: 不支持的语言自动切换为英语
        if (!LanguageList.Contains(appLanguage))
        {
            appLanguage = LanguageEN;
            SetCurrentLanguage(appLanguage);
        }

        appLanguage = LanguageZH;
        Log("currentLanguage " + appLanguage);
        return appLanguage;
    }

    // 获取当前系统语言
    private static string getCurrentSystemLanguage()
    {
        string sysType = string.Empty;
        string curType = string.Empty;
        try
        {
            sysType = Application.systemLanguage.ToString();
        }
        catch (Exception ex)
        {
            Debug.Log("error " + ex);
        }
        if (sysType.Contains(ObjectConvert.toString(SystemLanguage.Chinese, null)))
        {
            curType = LanguageZH;
        }
        else
        {
            curType = LanguageEN;
        }

        return curType;
    }

    public static bool IsChineseLanguage()
    {
        return GetCurrentLanguage() == LanguageZH;
    }

    // 获取本地化文件的名字
    public static string GetLocalizedFileName(string key)
    {
        return string.Format("Localizable-{0}.json", key);
    }

    public static string GetCurrentLocalizedFileName()
    {
        return GetLocalizedFileName(GetCurrentLanguage());
    }


    public static string GetLocalizedFileNameWithXML()
    {
        return GetLocalizedFileNameWithXML(GetCurrentLanguage());
    }

    public static string GetLocalizedFileNameWithXML(string key)
    {
        Log("GetCurrentLanguage " + key);
        return string.Format("LocalizableXML-{0}.xml", key);
    }

    public static string LocalizedStringForKey(string key, bool toUpper = true)
    {
        return ConfigHandler<LocalizableDataHandler>.Instance.LocalizedStringForKey(key, toUpper);
    }

    // 获取用户设置中的配置参数
    public static bool getCustomSwitch(string key)
    {
        return getCustomSwitch(key, "yes");
    }

    public static bool getCustomSwitch(string key, string defaultValue)
    {
        string customValue = StringFromUserDefaults(key);
        if (customValue == null || customValue == "")
        {
            customValue = defaultValue;
            SetStringToUserDefaults(customValue, key);
        }

        return customValue == "yes";
    }

    // 获取用户设置中的参数
    public static object getCustomValue(string key, object defaultValue)
    {
        object customValue = ObjectFromUserDefaults(key);
        if (customValue == null)
        {
            customValue = defaultValue;
            SetObjectToUserDefaults(customValue, key);
        }

        return customValue;
    }

    public static void setCustomSwitch(bool value, string key)
    {
        string new_value = value ? "yes" : "no";
        SetStringToUserDefaults(new_value, key);
    }

    public static void setCustomValue(object value, string key)
    {
        SetObjectToUserDefaults(value, key);
    }

    // 禁用掉所有材质，便于一些切场景的画面处理
    public static void ChangeGraphicsLayer(DisplayObject displayObj, string layer)
    {
        if (ObjectConvert.isNull(displayObj))
        {
            return;
        }

        resetGraphicsLayer(displayObj.graphics, layer);
        Container container = displayObj as Container;
        if (!ObjectConvert.isNull(container))
        {
            for (int i = 0; i < container.numChildren; i++)
            {
                ChangeGraphicsLayer(container.GetChildAt(i), layer);
            }
        }
    }

    private static void resetGraphicsLayer(NGraphics graphics, string layer)
    {
        if (ObjectConvert.isNull(graphics))
        {
            return;
        };

        Log("resetGraphicsLayer " + layer);
        graphics.meshRenderer.sortingLayerName = layer;
    }

    // 对于android的StreamingAssets路径做出读取字符串方式的处理
    public static string ReadAllTextStreamingAssets(string relativeURL)
    {
        string filePath = null;
        string source = null;
#if UNITY_ANDROID && !UNITY_EDITOR
                filePath = "jar:file://" + Application.dataPath + "!/assets/" + relativeURL;
#else
        filePath = Application.streamingAssetsPath + "/" + relativeURL;
#endif

        if (filePath != null)
        {
            if (filePath.Contains("://"))
            {
                using (UnityWebRequest request = UnityWebRequest.Get(filePath))
                {
                    request.SendWebRequest();
                    while (!request.isDone)
                    {
                    }
                    source = request.downloadHandler.text;
                }
            }
            else
            {
                source = File.ReadAllText(filePath);
            }
        }

        return source;
    }

    public static bool compareAppVersion(string version)
    {
        if (version == null)
        {
            return false;
        }
        return compareAppVersionMore(Application.version, version);
    }

    public static bool compareAppVersionMore(string version1, string version2)
    {
        if (string.IsNullOrEmpty(version1) || string.IsNullOrEmpty(version2))
        {
            return false;
        }

        bool result = false;

        string[] num1 = version1.Split(new char[] { '.' });
        string[] num2 = version2.Split(new char[] { '.' });
        int count = Math.Max(num1.Length, num2.Length);
        for (int i = 0; i < count; i++)
        {
            int a = 0;
            int b = 0;
            if (i < num1.Length)
            {
                a = ObjectConvert.toInt(num1[i], 0);
            }
            if (i < num2.Length)
            {
                b = ObjectConvert.toInt(num2[i], 0);
            }
            if (b > a)
            {
                result = true;
                break;
            }
            if (b < a)
            {
                result = false;
                break;
            }
        }

        return result;
    }

    public static int CountWeight(Dictionary<int, int> dictionary)
    {
        int totalWeight = 0;
        foreach (KeyValuePair<int, int> kvp in dictionary)
        {
            totalWeight += kvp.Value;
        }
        int result = 0;
        int num = IntConvert.toCCRandomIndex(totalWeight);
        foreach (KeyValuePair<int, int> kvp in dictionary)
        {
            num -= kvp.Value;
            if (num <= 0)
            {
                result = kvp.Key;
                break;
            }
        }
        return result;
    }

    public static string CountWeight(Dictionary<string, object> dictionary)
    {
        int totalWeight = 0;
        foreach (var kvp in dictionary)
        {
            totalWeight += ObjectConvert.toInt(kvp.Value, 0);
        }
        string result = string.Empty;
        int num = IntConvert.toCCRandomIndex(totalWeight);
        foreach (var kvp in dictionary)
        {
            num -= ObjectConvert.toInt(kvp.Value, 0);
            if (num <= 0)
            {
                result = kvp.Key;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// 复制字符串到系统剪贴板
    /// </summary>
    /// <param name="str"></param>
    public static void CopyCodeToString(string str)
    {
        UniClipboard.SetText(str);
    }

    public static string GetShearPlateString()
    {        
        return UniClipboard.GetText();
    }

    //震动
    public static bool GetTapticEngineSwitch()
    {
        if (!ContainsUserDefaults("TapticEngineSwitch"))
        {
            SetBoolToUserDefaults(true, "TapticEngineSwitch");
            CommonConfig.TapticEngine = true;
            return true;
        }

        return BoolFromUserDefaults("TapticEngineSwitch");
    }
    //震动开关
    public static void ONOFFTapticEngineSwitch(bool onoff)
    {
        SetBoolToUserDefaults(onoff, "TapticEngineSwitch");
        CommonConfig.TapticEngine = onoff;
    }

}
