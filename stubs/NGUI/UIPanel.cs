// Stand-in for NGUI's UIPanel (not the library): only the clip offset, stored.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}
