using System;

public static class MathUtils
{
    /// <summary>
    /// x to the power y, in double so that growth past the last table row does not overflow float.
    /// </summary>
    public static double Pow(float x, int y)
    {
        return Math.Pow(x, y);
    }
}
