// Stand-in for NGUI's UIEventListener (not the library): turns the host's "OnClick"/"OnPress" messages into delegate calls.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    // Received by SendMessage, as NGUI's UICamera sends them to the touched object.
    public void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    public void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }
}
