/*
 * Keeps one recycle bin per prefab name behind static methods. manageRecycleBin creates a
 * persistent "TrashMan" GameObject on first use, initializes the bin and registers it under
 * prefab.name. spawn looks a bin up by that name and takes an object from it. Before any bin is
 * registered, or for an unknown name, lookups and spawn return null. When the component is
 * destroyed, every bin is cleared, which destroys its idle objects and its prefab.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池：按物件名管理回收桶，spawn 时从桶中取物件
/// </summary>
public class TrashMan : MonoBehaviour
{
    /// <summary>
    /// 对象池实例，第一次登记回收桶时创建（切场景不销毁）
    /// </summary>
    public static TrashMan instance;

    private readonly Dictionary<string, TrashManRecycleBin> _recycleBins = new Dictionary<string, TrashManRecycleBin>();

    /// <summary>
    /// 名字为 gameObjectName 的物件的回收桶，没有时为 null
    /// </summary>
    public static TrashManRecycleBin recycleBinForGameObjectName(string gameObjectName)
    {
        // No instance exists until the first manageRecycleBin call.
        if (instance == null)
        {
            return null;
        }
        TrashManRecycleBin recycleBin;
        // On a miss TryGetValue leaves recycleBin as null, which is what gets returned.
        instance._recycleBins.TryGetValue(gameObjectName, out recycleBin);
        return recycleBin;
    }

    /// <summary>
    /// 登记回收桶，以模板物件的名字取用
    /// </summary>
    public static void manageRecycleBin(TrashManRecycleBin recycleBin)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("TrashMan");
            // DontDestroyOnLoad keeps the pool and its registry across scene loads.
            DontDestroyOnLoad(go);
            instance = go.AddComponent<TrashMan>();
        }
        // The bin is initialized before it is registered, so its preallocated copies exist by the
        // time it can be looked up.
        recycleBin.initialize();
        // A second bin whose prefab has the same name replaces the first one in the dictionary.
        instance._recycleBins[recycleBin.prefab.name] = recycleBin;
    }

    /// <summary>
    /// 从名字为 gameObjectName 的回收桶取一个物件，没有该回收桶时为 null
    /// </summary>
    public static GameObject spawn(string gameObjectName)
    {
        TrashManRecycleBin recycleBin = recycleBinForGameObjectName(gameObjectName);
        if (recycleBin == null)
        {
            return null;
        }
        return recycleBin.spawn();
    }

    void OnDestroy()
    {
        foreach (TrashManRecycleBin recycleBin in _recycleBins.Values)
        {
            recycleBin.clear();
        }
        _recycleBins.Clear();
    }
}
