/*
 * Singleton cache for UI packages, Spine skeleton data and avatar textures. Packages are
 * reference-counted: AddPackage loads a package on its first add, and RemovePackage unloads it
 * when the last holder lets go, so each AddPackage should be matched by one RemovePackage.
 * Skeleton data is cached per key and is not released in this class, while avatar textures are
 * cached per URL and reloaded from file while still empty. All three maps are created in OnInit.
 */
using System.Collections.Generic;
using FairyGUI;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 资源缓存：FairyGUI 包（按引用计数加入、移除）、Spine 骨骼数据、头像图片
/// </summary>
public sealed class CacheManager : SingletonData<CacheManager>
{
    /// <summary>
    /// UI 包所在的 Resources 目录
    /// </summary>
    public const string PackageFolder = "UI/";

    /// <summary>
    /// Spine 骨骼描述所在的 Resources 目录
    /// </summary>
    public const string SkeletonFolder = "spine/";

    private Dictionary<string, int> _packageCounts;
    private Dictionary<string, SkeletonDataAsset> _skeletonDataAssets;
    private Dictionary<string, TextureCache> _avatarTextures;

    protected override void OnInit()
    {
        _packageCounts = new Dictionary<string, int>();
        _skeletonDataAssets = new Dictionary<string, SkeletonDataAsset>();
        _avatarTextures = new Dictionary<string, TextureCache>();
    }

    /// <summary>
    /// 加入 UI 包：第一次加入时读入，之后只加引用计数；读入后回调
    /// </summary>
    public static void AddPackage(string name, LoaderCallback callback)
    {
        Dictionary<string, int> counts = Instance._packageCounts;
        int count;
        // A missing name leaves count at 0, so the first add loads from PackageFolder + name, e.g.
        // "UI/CommonUI".
        counts.TryGetValue(name, out count);
        if (count == 0)
        {
            UIPackage.AddPackage(PackageFolder + name);
        }
        counts[name] = count + 1;
        if (callback != null)
        {
            // The callback is invoked at once with a null argument, after the count is updated.
            callback(null);
        }
    }

    /// <summary>
    /// 移除 UI 包：引用计数减到 0 时移除
    /// </summary>
    public static void RemovePackage(string name)
    {
        Dictionary<string, int> counts = Instance._packageCounts;
        int count;
        // Removing a name that was never added, or is already fully removed, does nothing.
        if (!counts.TryGetValue(name, out count))
        {
            return;
        }
        // E.g. with two holders, the count drops from 2 to 1 and the package stays; the next call
        // removes the entry and unloads the package.
        if (count > 1)
        {
            counts[name] = count - 1;
            return;
        }
        counts.Remove(name);
        UIPackage.RemovePackage(name);
    }

    /// <summary>
    /// 切换语言：移除所有已加入的 UI 包，之后再加入时按新语言读入
    /// </summary>
    public void CleanLanguageCaches()
    {
        foreach (string name in _packageCounts.Keys)
        {
            // Only packages still loaded are removed. The counts are then cleared, so every later
            // AddPackage loads again, whatever earlier holders remain.
            if (UIPackage.GetByName(name) != null)
            {
                UIPackage.RemovePackage(name);
            }
        }
        _packageCounts.Clear();
    }

    /// <summary>
    /// 取 Spine 骨骼数据（读 Resources/spine/key.json，按 key 缓存）；没有描述时为 null
    /// </summary>
    public static SkeletonDataAsset AddSkeletonDataAsset(string key, float scale)
    {
        Dictionary<string, SkeletonDataAsset> assets = Instance._skeletonDataAssets;
        SkeletonDataAsset asset;
        // A null result is not cached, so a missing file is looked up again on every call.
        if (assets.TryGetValue(key, out asset))
        {
            return asset;
        }
        TextAsset skeletonJSON = SingletonData<FileUtils>.Instance.LoadFromFile<TextAsset>(SkeletonFolder + key + ".json");
        if (skeletonJSON == null)
        {
            return null;
        }
        // scale only applies on first creation; later calls with another scale get the cached
        // asset.
        asset = SkeletonDataAsset.CreateRuntimeInstance(skeletonJSON, scale);
        assets[key] = asset;
        return asset;
    }

    /// <summary>
    /// 取头像图片缓存（按地址缓存）；file:// 地址的文件存在时读入
    /// </summary>
    public static TextureCache AddAvatarTexture(string url)
    {
        Dictionary<string, TextureCache> textures = Instance._avatarTextures;
        TextureCache cache;
        if (!textures.TryGetValue(url, out cache))
        {
            cache = new TextureCache(url);
            textures[url] = cache;
        }
        // An entry whose file was missing keeps a null Texture and is tried again on each call.
        if (cache.Texture == null)
        {
            cache.LoadFromFile();
        }
        return cache;
    }
}
