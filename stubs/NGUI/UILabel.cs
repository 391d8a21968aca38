// Stand-in for NGUI's UILabel (not the library): holds the text and colour, draws nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}
