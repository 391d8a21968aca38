public static class UIUtility
{
    /// <summary>
    /// Lets the screen follow the device's rotation. The engine stand-in has no screen
    /// orientation, so there is nothing to do here.
    /// </summary>
    public static void AutoRotate()
    {
    }
}
