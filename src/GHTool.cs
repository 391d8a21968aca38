using System;
using System.Globalization;

public static class GHTool
{
    static readonly string[] Units = { "", "K", "M", "B", "T" };

    /// <summary>
    /// Short form of a large number: below 1000 the whole number (999), then at most three
    /// significant digits, cut rather than rounded, and a unit per thousand: K, M, B, T, then
    /// aa, ab ... az, ba ... (1234 -> "1.23K", 45600000 -> "45.6M", 1e15 -> "1aa").
    /// </summary>
    public static string ShowDoubleInShortString(this double value)
    {
        if (double.IsNaN(value) || double.IsInfinity(value))
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
        if (value < 0)
        {
            return "-" + ShowDoubleInShortString(-value);
        }
        if (value < 1000)
        {
            return Math.Floor(value).ToString("0", CultureInfo.InvariantCulture);
        }

        int group = 0;
        double scaled = value;
        while (scaled >= 1000)
        {
            scaled /= 1000;
            group++;
        }
        int decimals = scaled < 10 ? 2 : scaled < 100 ? 1 : 0;
        // Cut on the value itself so that e.g. 1230 stays 1.23 and not 1.2299999.
        double digits = Math.Floor(value / Math.Pow(10, group * 3 - decimals));
        double shown = digits / Math.Pow(10, decimals);
        return shown.ToString("0.##", CultureInfo.InvariantCulture) + Unit(group);
    }

    static string Unit(int group)
    {
        if (group < Units.Length)
        {
            return Units[group];
        }
        int index = group - Units.Length;
        return new string(new[] { (char)('a' + index / 26), (char)('a' + index % 26) });
    }
}
