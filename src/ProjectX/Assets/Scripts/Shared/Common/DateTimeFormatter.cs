/*
 * Formats a count of seconds as duration text using localized unit names. Both shared instances
 * read the four units from static fields, which are loaded lazily from LocalizableDataHandler.
 * ChangeLanguage clears them, so the next format call loads them again.
 */
using System;
using System.Text;

/// <summary>
/// 时长显示：Default 为 "1天 02:03:04" 形式，Default2Unit 只显示最大的两个单位，如 "2时3分"
/// </summary>
public class DateTimeFormatter
{
    public static readonly DateTimeFormatter Default = new DateTimeFormatter(false);

    public static readonly DateTimeFormatter Default2Unit = new DateTimeFormatter(true);

    private static string _unitD;
    private static string _unitH;
    private static string _unitM;
    private static string _unitS;

    private readonly bool _twoUnit;

    private DateTimeFormatter(bool twoUnit)
    {
        _twoUnit = twoUnit;
    }

    /// <summary>
    /// 切换语言后重新读取时间单位
    /// </summary>
    public static void ChangeLanguage()
    {
        _unitD = null;
        _unitH = null;
        _unitM = null;
        _unitS = null;
    }

    private static void loadUnits()
    {
        // _unitD stands for all four units, because they are always set and cleared together.
        if (_unitD != null)
        {
            return;
        }
        LocalizableDataHandler localizable = ConfigHandler<LocalizableDataHandler>.Instance;
        _unitD = localizable.TimeUnitD;
        _unitH = localizable.TimeUnitH;
        _unitM = localizable.TimeUnitM;
        _unitS = localizable.TimeUnitS;
    }

    /// <summary>
    /// 把秒数格式化成时长
    /// </summary>
    public string GetFormatString(double seconds)
    {
        loadUnits();
        // Fractions are truncated and negative values are clamped to 0.
        long total = Math.Max(0, (long)seconds);
        // For example, 93784 seconds gives 1 day, 2 hours, 3 minutes and 4 seconds.
        long days = total / 86400;
        long hours = total % 86400 / 3600;
        long minutes = total % 3600 / 60;
        long secs = total % 60;
        if (!_twoUnit)
        {
            string clock = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, secs);
            // For that value the result is 1, the day unit, then " 02:03:04". Under one day only
            // the clock is shown.
            return days > 0 ? string.Format("{0}{1} {2}", days, _unitD, clock) : clock;
        }
        long[] values = { days, hours, minutes, secs };
        string[] units = { _unitD, _unitH, _unitM, _unitS };
        int first = 0;
        // Leading zero units are skipped, but the loop stops at seconds, so 0 seconds gives "0"
        // followed by the seconds unit.
        while (first < values.Length - 1 && values[first] == 0)
        {
            first++;
        }
        StringBuilder builder = new StringBuilder();
        builder.Append(values[first]).Append(units[first]);
        // The second unit appears only when it is nonzero. So 3600 s shows 1 hour, 3660 s shows 1
        // hour 1 minute, and 86401 s shows only 1 day.
        if (first < values.Length - 1 && values[first + 1] > 0)
        {
            builder.Append(values[first + 1]).Append(units[first + 1]);
        }
        return builder.ToString();
    }
}
