using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of the prefabs in PrefabList, by PrefabKey value. A copy is back in the pool once it is
/// inactive, and it is handed out again before a new one is made.
/// </summary>
public static class PoolManager
{
    // Indexed by key / 100: Enemy 1.., Boss 100.., Hero 200.., Shell 300.., Skill 400.., UI 500..,
    // Other 600.., FX 700..
    static readonly Type[] Keys =
    {
        typeof(PrefabKey.Enemy), typeof(PrefabKey.Boss), typeof(PrefabKey.Hero), typeof(PrefabKey.Shell),
        typeof(PrefabKey.Skill), typeof(PrefabKey.UI), typeof(PrefabKey.Other), typeof(PrefabKey.FX)
    };
    static readonly Type[] Lists =
    {
        typeof(PrefabList.Enemy), typeof(PrefabList.Boss), typeof(PrefabList.Hero), typeof(PrefabList.Shell),
        typeof(PrefabList.Skill), typeof(PrefabList.UI), typeof(PrefabList.Other), typeof(PrefabList.FX)
    };

    static readonly Dictionary<int, List<GameObject>> pool = new Dictionary<int, List<GameObject>>();

    /// <summary>
    /// An active copy of the prefab for key: an inactive one made earlier, else a new one.
    /// </summary>
    public static GameObject GetObject(int key)
    {
        List<GameObject> copies;
        if (!pool.TryGetValue(key, out copies))
        {
            copies = new List<GameObject>();
            pool[key] = copies;
        }
        // Copies destroyed with their scene are dropped.
        copies.RemoveAll(go => go == null);
        foreach (GameObject go in copies)
        {
            if (!go.activeSelf)
            {
                go.SetActive(true);
                return go;
            }
        }
        GameObject copy = UnityEngine.Object.Instantiate(Prefab(key));
        copy.SetActive(true);
        copies.Add(copy);
        return copy;
    }

    /// <summary>
    /// Shows an effect at pos and puts it back after time seconds.
    /// </summary>
    public static void GetParticle(PrefabKey.FX key, Vector3 pos, float time)
    {
        GameObject go = GetObject((int)key);
        go.transform.position = pos;
        TimingCollect(time, go);
    }

    /// <summary>
    /// Puts go back into the pool (deactivates it) after delay seconds.
    /// </summary>
    public static void TimingCollect(float delay, GameObject go)
    {
        PoolCollector.Collect(delay, go);
    }

    /// <summary>
    /// The PrefabList field named as the key's PrefabKey member, in the nested class of its block.
    /// </summary>
    static GameObject Prefab(int key)
    {
        int block = key / 100;
        string name = Enum.GetName(Keys[block], key);
        return (GameObject)Lists[block].GetField(name).GetValue(null);
    }
}
