// Stand-in for NGUI's UICenterOnClick (not the library): springs the enclosing horizontal panel so this item sits in its centre.
using UnityEngine;

public class UICenterOnClick : MonoBehaviour
{
    public void OnClick()
    {
        // The item's x in the panel's space, from local positions (exact, no world round trip).
        UIPanel panel = null;
        float itemX = transform.localPosition.x;
        for (Transform t = transform.parent; t != null; t = t.parent)
        {
            // GetComponents: the engine's GetComponent would add a missing widget.
            UIPanel[] panels = t.gameObject.GetComponents<UIPanel>();
            if (panels.Length > 0)
            {
                panel = panels[0];
                break;
            }
            itemX = t.localPosition.x + t.localScale.x * itemX;
        }
        if (panel == null) return;

        // The view's centre is the panel's origin at rest (x 0), as HomeUI assumes: an item is
        // centred when the panel's x is minus the item's x.
        Vector3 pos = panel.transform.localPosition;
        pos.x = -itemX;
        SpringPanel.Begin(panel.gameObject, pos, 6f);
    }
}
