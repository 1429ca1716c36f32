/*
 * Pools copies of one prefab in a stack. initialize hides the prefab, makes it persistent and
 * pre-creates instancesToPreallocate inactive copies. spawn pops an idle copy or instantiates a
 * new one, activates it and hands it out, so it is no longer in the stack. clear destroys the idle
 * copies and the prefab itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池中一种物件的回收桶：模板物件、预先生成的数量、闲置的物件
/// </summary>
public class TrashManRecycleBin
{
    /// <summary>
    /// 模板物件，按它的名字取用
    /// </summary>
    public GameObject prefab;

    /// <summary>
    /// 预先生成的数量
    /// </summary>
    public int instancesToPreallocate = 5;

    /// <summary>
    /// 回收时是否丢弃超出预先生成数量的物件
    /// </summary>
    public bool cullExcessPrefabs = false;

    private readonly Stack<GameObject> _gameObjectPool = new Stack<GameObject>();

    /// <summary>
    /// 模板留作复制用（不显示、切场景不销毁），并预先生成物件
    /// </summary>
    public void initialize()
    {
        // The template is deactivated so that it stays hidden; copies are made from it and
        // activated only when spawned.
        prefab.SetActive(false);
        Object.DontDestroyOnLoad(prefab);
        // With the default of 5, five inactive copies are created up front; zero or a negative
        // value creates none.
        for (int i = 0; i < instancesToPreallocate; i++)
        {
            _gameObjectPool.Push(createInstance());
        }
    }

    /// <summary>
    /// 取一个物件：有闲置的用闲置的，否则复制模板
    /// </summary>
    public GameObject spawn()
    {
        GameObject go = null;
        // Unity's == null is true for destroyed objects, so any pooled copy destroyed elsewhere is
        // popped and skipped.
        while (go == null && _gameObjectPool.Count > 0)
        {
            go = _gameObjectPool.Pop();
        }
        if (go == null)
        {
            go = createInstance();
        }
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// 销毁模板与闲置的物件
    /// </summary>
    public void clear()
    {
        foreach (GameObject go in _gameObjectPool)
        {
            Object.Destroy(go);
        }
        _gameObjectPool.Clear();
        // Destroy is deferred to the end of the frame, so the prefab and copies still exist until
        // then.
        Object.Destroy(prefab);
    }

    private GameObject createInstance()
    {
        GameObject go = Object.Instantiate(prefab);
        // Keeps the prefab's name instead of Unity's "(Clone)" suffix, so a copy's name still
        // matches its bin key.
        go.name = prefab.name;
        go.SetActive(false);
        Object.DontDestroyOnLoad(go);
        return go;
    }
}
