/*
 * Reuses GameObjects instead of destroying and recreating them, keeping one queue of inactive
 * instances per prefab name. GetObject dequeues and reactivates a waiting instance or else
 * instantiates a new one; PutObject deactivates and enqueues it, and Preload fills a queue ahead
 * of time. Clones are renamed to the prefab's name because that name is the key PutObject uses, so
 * a queue must already exist, created by GetObject or Preload, before an object of that name is
 * returned.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public static ObjectPool instance;  // 单例模式

    private Dictionary<string, Queue<GameObject>> pool;    // 对象池
    /// <summary>
    /// The default means no practical limit; lowering it makes PutObject destroy returns once the
    /// queue is full.
    /// </summary>
    private int maxCount = int.MaxValue;  // 对象池最大数量限制

    public int MaxCount
    {
        get { return maxCount; }
        // A negative value clamps to 0, which makes PutObject destroy every returned object.
        set { maxCount = Mathf.Clamp(value, 0, int.MaxValue); }
    }

    private void Awake()
    {
        // Awake creates the dictionary, so no pool call may run before this component has awoken.
        instance = this;
        pool = new Dictionary<string, Queue<GameObject>>();
    }


    /// <summary>
    /// 从对象池获取预制体对象
    /// </summary>
    /// <param name="go">预制体对象名称</param>
    /// <param name="position">对象位置</param>
    /// <param name="rotation">对象角度</param>
    /// <param name="parent">父级对象</param>
    /// <param name="space">使用局部坐标</param>
    /// <returns></returns>
    public GameObject GetObject(GameObject go, Vector3 position, Quaternion rotation, Transform parent, Space space = Space.World)
    {
        if (!pool.ContainsKey(go.name))
        {
            pool.Add(go.name, new Queue<GameObject>());
        }
        // On this path, parent, position and rotation are applied at instantiation; a pooled
        // object taken below keeps its current parent.
        if (pool[go.name].Count == 0)
        {
            GameObject clone = Instantiate(go, position, rotation, parent);
            clone.name = go.name;
            return clone;
        }

        GameObject pooled = pool[go.name].Dequeue();
        pooled.SetActive(true);
        // space picks between world and local position; rotation is always set in world space.
        if (space == Space.World)
        {
            pooled.transform.position = position;
        }
        else if (space == Space.Self)
        {
            pooled.transform.localPosition = position;
        }
        pooled.transform.rotation = rotation;
        return pooled;
    }

    /// <summary>
    /// 将对象池返回池中缓存起来
    /// </summary>
    /// <param name="go"></param>
    public void PutObject(GameObject go, float t)
    {
        // At the limit, the object is destroyed after t seconds and stays active until then; below
        // it, t is ignored and the object is hidden at once.
        if (pool[go.name].Count >= MaxCount)
        {
            Destroy(go, t);
            return;
        }
        go.SetActive(false);
        pool[go.name].Enqueue(go);
    }


    /// <summary>
    /// 预加载对象
    /// </summary>
    /// <param name="go"></param>
    /// <param name="number"></param>
    /// <param name="parent"></param>
    public void Preload(GameObject go, int number, Transform parent)
    {
        if (!pool.ContainsKey(go.name))
        {
            pool.Add(go.name, new Queue<GameObject>());
        }

        for (int i = 0; i < number; ++i)
        {
            // Preloaded clones keep the prefab's own transform values under parent and start
            // inactive, so GetObject sets their position when it hands them out.
            GameObject clone = Instantiate(go, parent);
            clone.name = go.name;
            clone.SetActive(false);
            pool[go.name].Enqueue(clone);
        }
    }
}
