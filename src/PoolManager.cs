/*
 * Reuses short-lived objects (collect and death feedbacks, reactor targets) instead of creating one
 * per use. GetObject hands back an inactive instance of the prefab, moved and re-activated, or
 * instantiates a new one. Every instance carries a PooledObject, so AutoDestrucTimer and the owners
 * deactivate it rather than destroy it. The pool lives in the level scene: created on first use,
 * it goes with the scene, and LevelControler starts each level with an empty one through Create.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    public static PoolManager instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "PoolManager";
                m_instance = go.AddComponent<PoolManager>();
            }
            return m_instance;
        }
    }
    private static PoolManager m_instance;

    private Dictionary<GameObject, List<GameObject>> m_pools = new Dictionary<GameObject, List<GameObject>>();

    public void Create()
    {
        foreach (List<GameObject> pool in m_pools.Values)
        {
            foreach (GameObject pooled in pool)
            {
                if (pooled != null)
                {
                    Destroy(pooled);
                }
            }
        }
        m_pools.Clear();
    }

    public GameObject GetObject(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        List<GameObject> pool;
        if (!m_pools.TryGetValue(prefab, out pool))
        {
            pool = new List<GameObject>();
            m_pools.Add(prefab, pool);
        }

        // Instances destroyed by a scene load or by their owner drop out of the pool.
        pool.RemoveAll(pooled => pooled == null);

        foreach (GameObject pooled in pool)
        {
            if (!pooled.activeSelf)
            {
                pooled.transform.position = position;
                pooled.transform.rotation = rotation;
                pooled.SetActive(true);
                return pooled;
            }
        }

        GameObject created = Instantiate(prefab, position, rotation);
        if (created.GetComponent<PooledObject>() == null)
        {
            created.AddComponent<PooledObject>();
        }
        pool.Add(created);
        return created;
    }
}
