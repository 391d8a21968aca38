// Stand-in for NGUI's SpringPanel (not the library): springs a panel's local position to a target, then disables itself.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        // Real time, as NGUI does, so it also moves while the game is paused.
        float k = 1f - (float)System.Math.Exp(-strength * Time.unscaledDeltaTime);
        Vector3 after = Vector3.Lerp(transform.localPosition, target, k);
        if ((after - target).sqrMagnitude < 0.01f)
        {
            // Lands exactly on the target, so HomeUI's "centred" test (x sum == 0) can hold.
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
    }
}
