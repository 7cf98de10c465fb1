/*
 * Converts between the time forms the shell uses: OLE Automation doubles, seconds counted from
 * DateTime.MinValue, week-relative second counts, and server versus UI clock values. FromAODate
 * returns InvalidTime when parsing throws, and DoubleToDate turns that value or ZeroTime into
 * null. The server/UI second helpers shift by the local UTC offset in effect now and wrap the
 * result into 0 to base minus one.
 */
using System;

namespace Garvanex.Shell.Helpers;

public static class ConversionHelpers
{
    public static readonly DateTime ZeroTime = DateTime.FromOADate(0.0);

    public static readonly DateTime InvalidTime = DateTime.FromOADate(-1.0);

    public const int SecondsPerMinute = 60;

    public const int SecondsPerHour = 3600;

    public const int SecondsPerDay = 86400;

    public const int SecondsPerWeek = 604800;

    /// <summary>
    ///     To preserve times only to seconds
    ///     sets milliseconds to 999
    /// </summary>
    public static DateTime Ceil(DateTime time)
    {
        return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, 999);
    }

    /// <summary>
    /// Keeps only the time of day and places it on the date of DateTime.MinValue: 90061 seconds
    /// gives 90061 % 86400 = 3661, which is 01:01:01. A negative input gives negative ticks, which
    /// the DateTime constructor rejects.
    /// </summary>
    public static DateTime ConvertSecondsToDateTime(int seconds)
    {
        return new DateTime(seconds % SecondsPerDay * 10000000L);
    }

    /// <summary>
    /// Whole days pick the weekday, with 0 as Sunday: 90061 / 86400 = 1, which is Monday.
    /// </summary>
    public static DayOfWeek ConvertSecondsToWeekDay(int seconds)
    {
        return (DayOfWeek)(seconds / SecondsPerDay);
    }

    public static int? ConvertToNullableResult(this int result) =>
        result is 0 or 1 or -1 ? null : result;

    public static DateTime? ConvertToNullIfInvalidOrZero(this DateTime dateTime) =>
        !dateTime.IsInvalidOrZero() ? dateTime : (DateTime?)null;

    /// <summary>
    /// Inverse of the two methods above, and only the time of day of time counts: Monday with
    /// 01:01:01 gives 86400 + 3661 = 90061.
    /// </summary>
    public static int ConvertWeekDayTimeToSeconds(DayOfWeek weekDay, DateTime time)
    {
        return (int)weekDay * SecondsPerDay + (int)((time.Ticks % TimeSpan.TicksPerDay) / TimeSpan.TicksPerSecond);
    }

    public static int ConvertWeekDayTimeToSeconds(int day, DateTime time)
    {
        return day * SecondsPerDay + (int)((time.Ticks % TimeSpan.TicksPerDay) / TimeSpan.TicksPerSecond);
    }

    /// <summary>
    /// An OA value of -1.0 equals InvalidTime and 0.0 equals ZeroTime, so both return null, just
    /// like a value that fails to parse.
    /// </summary>
    public static DateTime? DoubleToDate(this double date)
    {
        return FromAODate(date).ConvertToNullIfInvalidOrZero();
    }

    public static DateTime DoubleToTime(double seconds)
    {
        var time = default(DateTime);
        if (seconds > 0)
        {
            time = time.AddSeconds(seconds);
        }

        return time;
    }

    public static DateTime Floor(this DateTime time)
    {
        return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second);
    }

    /// <summary>
    /// Rounds down to a multiple of step ticks and keeps Kind, while the overload above returns
    /// Unspecified. For example, step TimeSpan.TicksPerMinute turns 10:15:42 into 10:15:00. Step
    /// must not be zero.
    /// </summary>
    public static DateTime Floor(this DateTime time, long step)
    {
        return new DateTime(time.Ticks / step * step, time.Kind);
    }

    public static DateTime FromAODate(this double date)
    {
        try
        {
            return DateTime.FromOADate(date);
        }
        catch
        {
            return InvalidTime;
        }
    }

    /// <summary>
    /// With base 86400, seconds 3600 and an offset of +2 hours, the result is (3600 + 7200) % 86400
    /// = 10800.
    /// </summary>
    public static int FromServerToUiSeconds(this int seconds, int @base)
    {
        var currentOffset = (int)GetCurrentOffset().TotalSeconds;
        var uiSeconds = (seconds + currentOffset) % @base;

        if (uiSeconds < 0)
        {
            uiSeconds += @base;
        }

        return uiSeconds;
    }

    public static int FromServerToUiSeconds1(this int seconds, int @base)
    {
        var uiSeconds = seconds % @base;

        if (uiSeconds < 0)
        {
            uiSeconds += @base;
        }

        return uiSeconds;
    }

    /// <summary>
    /// Reverses FromServerToUiSeconds: 3600 with a +2 hour offset gives -3600, which the wrap turns
    /// into 82800.
    /// </summary>
    public static int FromUiToServerSeconds(this int seconds, int @base)
    {
        var currentOffset = (int)GetCurrentOffset().TotalSeconds;
        var serverSeconds = (seconds - currentOffset) % @base;

        if (serverSeconds < 0)
        {
            serverSeconds += @base;
        }

        return serverSeconds;
    }

    public static int FromUiToServerSeconds1(this int seconds, int @base)
    {
        var serverSeconds = seconds % @base;

        if (serverSeconds < 0)
        {
            serverSeconds += @base;
        }

        return serverSeconds;
    }

    public static DateTime FromServerToUiTime(this DateTime dateTime)
    {
        return dateTime.ToLocalTime();
    }

    public static DateTime? FromServerToUiTime(this DateTime? dateTime) =>
        dateTime?.ToLocalTime();

    public static DateTime FromUiToServerTime(this DateTime dateTime)
    {
        return dateTime.ToUniversalTime();
    }

    public static TimeSpan GetCurrentOffset()
    {
        return DateTimeOffset.Now.Offset;
    }

    public static double GetFractionalPart(this double value)
    {
        return value - Math.Truncate(value);
    }

    public static bool IsInvalidOrZero(this DateTime dateTime)
    {
        return dateTime == InvalidTime || dateTime == ZeroTime;
    }

    public static double TimeToDouble(DateTime time)
    {
        return (time - default(DateTime)).TotalSeconds;
    }
}
