using System;

public static class DateTimeExt
{
    /// <summary>
    /// The real time for a clock reading. There is no time server here, so the device time is it.
    /// </summary>
    public static DateTime GetReally(this DateTime time)
    {
        return time;
    }
}
