using System.IO;
using UnityEngine;

/// <summary>
/// 一张缓存的图片：地址与图片
/// </summary>
public class TextureCache
{
    private const string FilePrefix = "file://";

    public string Url { get; private set; }

    public Texture2D Texture { get; private set; }

    public TextureCache(string url)
    {
        Url = url;
    }

    /// <summary>
    /// 保存下载到的图片
    /// </summary>
    public void SaveTexture(Texture2D texture)
    {
        Texture = texture;
    }

    /// <summary>
    /// file:// 地址的文件存在时读入图片
    /// </summary>
    public void LoadFromFile()
    {
        if (Url == null || !Url.StartsWith(FilePrefix))
        {
            return;
        }
        string path = Url.Substring(FilePrefix.Length);
        if (!File.Exists(path))
        {
            return;
        }
        // LoadImage replaces the placeholder size with the decoded image's size; if decoding
        // fails, Texture keeps its previous value.
        Texture2D texture = new Texture2D(0, 0);
        if (texture.LoadImage(File.ReadAllBytes(path)))
        {
            Texture = texture;
        }
    }
}
