using UnityEngine;

/// <summary>
/// PlayerPrefs 批量保存：Save 只做标记，每帧 Update 时距上次写盘满间隔才写盘，ForceSave 立即写盘
/// </summary>
public static class PlayerPrefsUtils
{
    /// <summary>
    /// 写盘间隔（秒）
    /// </summary>
    public const float SaveInterval = 1f;

    private static bool _dirty;

    private static float _lastSaveTime;

    /// <summary>
    /// 标记需要保存
    /// </summary>
    public static void Save()
    {
        _dirty = true;
    }

    /// <summary>
    /// 每帧调用
    /// </summary>
    public static void Update()
    {
        if (_dirty && Time.realtimeSinceStartup - _lastSaveTime >= SaveInterval)
        {
            ForceSave();
        }
    }

    /// <summary>
    /// 立即写盘
    /// </summary>
    public static void ForceSave()
    {
        PlayerPrefs.Save();
        _dirty = false;
        _lastSaveTime = Time.realtimeSinceStartup;
    }
}
