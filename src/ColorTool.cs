using UnityEngine;

/// <summary>
/// Shared text and tint colours: the first three are the rank medals (gold, silver, bronze).
/// </summary>
public static class ColorTool
{
    public static readonly Color First = new Color(1f, 0.84f, 0f, 1f);
    public static readonly Color Second = new Color(0.75f, 0.75f, 0.75f, 1f);
    public static readonly Color Third = new Color(0.8f, 0.5f, 0.2f, 1f);
    public static readonly Color Gray = Color.gray;
    public static readonly Color Red = Color.red;
    public static readonly Color White = Color.white;
}
