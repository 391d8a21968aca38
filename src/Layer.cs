/// <summary>
/// Physics layers the game casts against.
/// </summary>
public static class Layer
{
    /// <summary>
    /// Layer 8, named "Touch": the battle's touch area (a 2D collider tagged "Touch").
    /// </summary>
    public const int TouchLayer = 8;

    public static int TouchMask = 1 << TouchLayer;
}
