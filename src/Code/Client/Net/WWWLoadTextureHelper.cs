using System;
using System.IO;
using UnityEngine;

namespace GameHTTP
{
    public static class WWWLoadTextureHelper
    {
        // 加载图片(本地file://或网络), 回调返回Texture2D, 失败返回null
        public static void LoadTexture(string url, Action<object> callback)
        {
            if (url.StartsWith("file://"))
            {
                string path = url.Substring("file://".Length);
                byte[] data = File.Exists(path) ? File.ReadAllBytes(path) : null;
                LoadTextureHandle(data, callback);
                return;
            }
            BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(url), BestHTTP.HTTPMethods.Get, (req, response) =>
            {
                byte[] data = null;
                if (req.State == BestHTTP.HTTPRequestStates.Finished && response != null && response.StatusCode == 200)
                {
                    data = response.Data;
                }
                else
                {
                    Debug.LogWarning("LoadTexture failed: " + url);
                }
                LoadTextureHandle(data, callback);
            });
            request.Send();
        }

        private static void LoadTextureHandle(byte[] data, Action<object> callback)
        {
            Texture2D texture = null;
            if (data != null)
            {
                // LoadImage replaces this size with the decoded image's size. It returns false for
                // bytes it cannot decode, and the texture then becomes null.
                texture = new Texture2D(2, 2);
                if (!texture.LoadImage(data))
                {
                    texture = null;
                }
            }
            if (callback != null)
            {
                callback(texture);
            }
        }
    }
}
