using UnityEngine;
using Spine;
using Spine.Unity;

namespace Spine.Unity {
/// <summary>
/// Extension helpers that hand out pooled SkeletonAnimation objects from TrashMan. The string key
/// names both the cached asset and the pool.
/// </summary>
public static class SkeletonAnimation_Init {
    
    /// <summary>
    /// 操作物件的入口, 會自動做初始化
    /// 可傳入回傳物件, 預設上會回傳 SkeletonAnimation
    /// 記得要傳入 key, 之後就可以做物件池管理
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key"></param>
    /// <param name="scale"></param>
    /// <returns></returns>
    public static T getSkeletonAnimation<T>(this string key, float scale = 0.01f) where T : SkeletonAnimation {

        // 載入存在快取表
        // 這個路徑適用於要做所有權比較的角色物件, 如果不需要就不用透過快取來拿 SkeletonData
        // 但仍建議把所有載入的 asset 紀錄下來, 縣市可能是在用 spineInstanceCache 取出來
        var res = CacheManager.AddSkeletonDataAsset (key, scale);
        
        // 再做完整初始化
        return res.getSkeletonAnimation<T>(key);
    }

    /// <summary>
    /// shortcut
    /// NOTE: 建議用這支 API 初始化, 之後才有辦法從快取表抽物件
    /// </summary>
    /// <param name="key"></param>
    /// <param name="scale"></param>
    /// <returns></returns>
    public static SkeletonAnimation getSkeletonAnimation(this string key, float scale = 0.01f) {
        return key.getSkeletonAnimation<SkeletonAnimation>(scale);
    }

    /// <summary>
    /// 操作物件的入口, 會自動做初始化
    /// 可傳入回傳物件, 預設上會回傳 SkeletonAnimation
    /// 記得要傳入 key, 之後就可以做物件池管理
    /// 這支 API 可以直接透過 SkeletonData 抽物件, 但也可以看過用的 SkeletonData 存進快取表(註: 實際上用 getSkeletonAnimation(this string key, float scale = 0.01f) 就會自動存進去表格內)
    /// </summary>
    /// <param name="skeletonData"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static SkeletonAnimation getSkeletonAnimation(this SkeletonDataAsset skeletonData, string key) {
        return skeletonData.getSkeletonAnimation<SkeletonAnimation>(key);
    }

    /// <summary>
    /// 操作物件的入口, 會自動做初始化
    /// 可傳入回傳物件, 預設上會回傳 SkeletonAnimation
    /// 記得要傳入 key, 之後就可以做物件池管理
    /// 這支 API 可以直接透過 SkeletonData 抽物件, 但也可以看過用的 SkeletonData 存進快取表(註: 實際上用 getSkeletonAnimation(this string key, float scale = 0.01f) 就會自動存進去表格內)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="skeletonData"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static T getSkeletonAnimation<T>(this SkeletonDataAsset skeletonData, string key) where T : SkeletonAnimation {
        if (skeletonData == null) {
            return null;
        }

        // 1. 先把骨架的實體準備好, 紀錄需要的 key
        if (TrashMan.recycleBinForGameObjectName(key) == null) {
            // 生實體
            GameObject go = new GameObject(key);
            
            // 生 comp, 是真正要抽來用的
            var body = SkeletonRenderer.AddSpineComponent<T> (go, skeletonData);

            // 設定回收桶, 內容先幫他 new 
            TrashMan.manageRecycleBin(new TrashManRecycleBin() {
                prefab = body.gameObject,
                instancesToPreallocate = 5,
                cullExcessPrefabs = true,
            });
        }

        // 2. 抽物件
        var comp = TrashMan.spawn(key);

        // 3. 回傳
        if (comp != null) {
            // Returns null when the pooled object has no T component, as when the pool was first
            // built with another type.
            return comp.GetComponent<T>();
        }

        return null;
    }
    
    /// <summary>
    /// Spine 扔進 GGraph
    /// </summary>
    /// <param name="key"></param>
    /// <param name="scale"></param>
    /// <param name="graph"></param>
    /// <param name="cloneMaterial"></param>
    /// <returns></returns>
    public static SkeletonAnimation getSkeletonAnimationGGraph(this string key, float scale = 0.01f, FairyGUI.GGraph graph = null, bool cloneMaterial = false) {
        return key.getSkeletonAnimationGGraph<SkeletonAnimation>(scale, graph, cloneMaterial);
    }

    /// <summary>
    /// Spine 扔進 GGraph, 可改型態
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key"></param>
    /// <param name="scale"></param>
    /// <param name="graph"></param>
    /// <param name="cloneMaterial"></param>
    /// <returns></returns>
    public static T getSkeletonAnimationGGraph<T> (this string key, float scale = 0.01f, FairyGUI.GGraph graph = null, bool cloneMaterial = false) where T : SkeletonAnimation {
        // Without a graph a new GGraph is created. The caller reaches it through result.graph.
        if (graph == null) {
            graph = (FairyGUI.GGraph)FairyGUI.UIObjectFactory.NewObject(FairyGUI.ObjectType.Graph);
        }

        T result = key.getSkeletonAnimation<T>(scale);

        // A wrapper already on the graph is retargeted to the new object instead of being
        // replaced.
        FairyGUI.SaWrapper wrapper = graph.displayObject as FairyGUI.SaWrapper;
         if (wrapper != null) {
             // if found wrapper already attach to container, just update
             wrapper.updateWrapTarget (result.gameObject);
             wrapper.sa = result;
         } else {
            wrapper = new FairyGUI.SaWrapper (result.gameObject);
            wrapper.sa = result;
        }

        graph.SetNativeObject (wrapper);

        // Pooled instances can come back with an earlier alpha or time scale, so both are reset
        // here.
        result.Skeleton.A = 1;
        result.timeScale = 1;
        // Uses FairyGUI's sorting layer so the mesh draws among the UI.
        result.meshRenderer.sortingLayerName = FairyGUI.NGraphics.sortingLayer;
        result.graph = graph;
        result.wrapper = wrapper;
        result.ownsSkeletonData = true;

        return result;
    }
}
}
