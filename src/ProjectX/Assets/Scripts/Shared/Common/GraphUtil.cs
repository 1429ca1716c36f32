/*
 * Walks the nested picture, data and url dictionaries of a Graph user record, and downloads an
 * avatar texture through GameHTTP's loader, passing the result to a callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Facebook Graph 数据：头像地址与头像图片
/// </summary>
public static class GraphUtil
{
    /// <summary>
    /// 用户信息中的头像地址 picture.data.url
    /// </summary>
    public static string DeserializePictureURL(Dictionary<string, object> userData)
    {
        Dictionary<string, object> picture = DictionaryConvert.dictionaryValue(userData, "picture");
        Dictionary<string, object> data = DictionaryConvert.dictionaryValue(picture, "data");
        return DictionaryConvert.stringValue(data, "url");
    }

    /// <summary>
    /// 下载头像图片，失败时回调 null
    /// </summary>
    public static void LoadImgFromURL(string url, Action<Texture> callback)
    {
        GameHTTP.WWWLoadTextureHelper.LoadTexture(url, (object obj) =>
        {
            // The as cast yields null for any result that is not a Texture, and invoking a null
            // callback here would throw.
            callback(obj as Texture);
        });
    }
}
