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

    /// <summary>
    /// The date as a day count since 0001-01-01, as the daily resets save it (Day, ChallengeDate).
    /// </summary>
    public static int DayNumber(this DateTime time)
    {
        return (int)(time.Date.Ticks / TimeSpan.TicksPerDay);
    }
}
