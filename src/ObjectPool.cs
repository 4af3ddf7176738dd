using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out pooled objects by prefab name. Unspawned objects wait inactive under the pool, which
/// lives on the Game object, so they survive the reload of scene 1.
/// </summary>
public class ObjectPool : Singleton<ObjectPool>
{
    private Dictionary<string, List<GameObject>> m_pools = new Dictionary<string, List<GameObject>>();

    public GameObject Spawn(string name)
    {
        if (!m_pools.ContainsKey(name))
        {
            m_pools.Add(name, new List<GameObject>());
        }
        List<GameObject> pool = m_pools[name];
        // Objects destroyed meanwhile are dropped, never handed out.
        pool.RemoveAll(item => item == null);

        GameObject go = pool.Find(item => !item.activeSelf);
        if (go == null)
        {
            go = Instantiate(Resources.Load<GameObject>("Prefabs/" + name));
            pool.Add(go);
        }
        go.SetActive(true);
        foreach (IReusable reusable in go.GetComponents<IReusable>())
        {
            reusable.OnSpawn();
        }
        return go;
    }

    public void Unspawn(GameObject go)
    {
        // An object already unspawned is left alone.
        if (!go.activeSelf && go.transform.parent == transform)
        {
            return;
        }
        foreach (IReusable reusable in go.GetComponents<IReusable>())
        {
            reusable.OnUnspawn();
        }
        go.SetActive(false);
        go.transform.SetParent(transform);
    }

    public void UnspawnAll()
    {
        foreach (List<GameObject> pool in m_pools.Values)
        {
            foreach (GameObject go in pool.ToArray())
            {
                if (go != null && go.activeSelf)
                {
                    Unspawn(go);
                }
            }
        }
    }
}
