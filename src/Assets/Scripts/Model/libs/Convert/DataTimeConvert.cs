/*
 * DateTime extension methods that give seconds since the Unix epoch in UTC. Local times are
 * converted to UTC first, and Utc or Unspecified times are used as they are. The int form
 * truncates toward zero, and the string form floors.
 */
using System;
using System.Globalization;

/// <summary>
/// 时间转换：格林威治时间戳（秒）
/// </summary>
public static class DataTimeConvert
{
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// 时间戳（秒，含小数）；本地时间先转成 UTC
    /// </summary>
    public static double greenwichTimestamp(this DateTime time)
    {
        if (time.Kind == DateTimeKind.Local)
        {
            time = time.ToUniversalTime();
        }
        // The epoch is DateTimeKind.Utc, so a Unix-epoch time gives 0 and one and a half seconds
        // later gives 1.5.
        return (time - Epoch).TotalSeconds;
    }

    public static int greenwichTimestampInt(this DateTime time)
    {
        // The cast truncates toward zero: -1.5 gives -1, while greenwichTimestampString gives
        // "-2".
        return (int)greenwichTimestamp(time);
    }

    public static string greenwichTimestampString(this DateTime time)
    {
        // InvariantCulture with format "0" gives plain digits with no group separators.
        return Math.Floor(greenwichTimestamp(time)).ToString("0", CultureInfo.InvariantCulture);
    }
}
