// Stand-in for NGUI's UISprite (not the library): holds sprite name, colour, fill and size, draws nothing.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
    public Color color = Color.white;
    public float fillAmount = 1f;
    public int width = 100;
    public int height = 100;

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}
