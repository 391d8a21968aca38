using System.Collections;
using UnityEngine;

/// <summary>
/// PoolManager's clock: puts pooled objects back (deactivates them) after a delay. Lives on an
/// object kept across scenes, made on first use.
/// </summary>
public class PoolCollector : MonoBehaviour
{
    static PoolCollector instance;

    public static void Collect(float delay, GameObject go)
    {
        if (instance == null)
        {
            GameObject host = new GameObject("PoolCollector");
            DontDestroyOnLoad(host);
            instance = host.AddComponent<PoolCollector>();
        }
        instance.StartCoroutine(CollectLater(delay, go));
    }

    static IEnumerator CollectLater(float delay, GameObject go)
    {
        yield return new WaitForSeconds(delay);
        // The object is gone when its scene was unloaded meanwhile.
        if (go != null)
        {
            go.SetActive(false);
        }
    }
}
