// Stand-in for NGUI's UIInput (not the library): the typed text and whether the field has focus.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public string value = "";
    public bool isSelected;
}
