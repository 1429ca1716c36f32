using System;
using UnityEngine;

/// <summary>
/// 读取游戏文件：文件都在 Resources 中，按去掉扩展名的路径读取（Unity Resources 的规则）
/// </summary>
public sealed class FileUtils : SingletonData<FileUtils>
{
    /// <summary>
    /// 同步读取，找不到时返回 null
    /// </summary>
    public T LoadFromFile<T>(string relativeURL) where T : UnityEngine.Object
    {
        if (string.IsNullOrEmpty(relativeURL))
        {
            return null;
        }
        return Resources.Load<T>(GetFullPath(relativeURL));
    }

    /// <summary>
    /// 异步读取：Resources 中的文件读完即回调
    /// </summary>
    public void LoadFromFileAsync<T>(string relativeURL, Action<T> callback) where T : UnityEngine.Object
    {
        T asset = LoadFromFile<T>(relativeURL);
        if (callback != null)
        {
            callback(asset);
        }
    }

    /// <summary>
    /// 文件在 Resources 中的路径（去掉扩展名），Resources.Load 与 GLoader 都按它读取
    /// </summary>
    public string GetFullPath(string relativeURL)
    {
        if (relativeURL == null)
        {
            return null;
        }
        int dot = relativeURL.LastIndexOf('.');
        int slash = relativeURL.LastIndexOf('/');
        if (dot > slash)
        {
            return relativeURL.Substring(0, dot);
        }
        return relativeURL;
    }
}
