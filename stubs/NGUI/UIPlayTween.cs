// Stand-in for NGUI's UIPlayTween (not the library): the tweens it plays are visual only, so Play does nothing.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    public void Play(bool forward)
    {
    }
}
