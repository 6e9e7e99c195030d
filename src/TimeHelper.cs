/*
 * Turns a number of seconds into display text. GetSecs, GetMins, GetHours and GetDays split the
 * number into its parts. GetDate fills placeholder templates, either a day/hour/minute/second
 * string with language labels or a "[0]:[1]:[2]" clock. Parts are zero-padded to two digits, and
 * negatives show as 00.
 */
using UnityEngine;

public class TimeHelper {

    const int MULTIPLIER_MINS_TO_SECS = 60;
    const int MULTIPLIER_HOURS_TO_SECS = 3600;
    const int MULTIPLIER_DAYS_TO_SECS = 86400;
    const int TAIWAN_TIME = -3600;
	public static string GetDate(int time, bool isDateText = true)
    {
        string result;
        if (isDateText)
        {
            result = GetDateText();
            // Example: 90061 seconds gives 1 day, 1 hour, 1 minute and 1 second, shown as "01d 01h
            // 01m 01s ". Zero days show as a bare "0" instead of "00".
            result = result.Replace("[0]", GetDays(time) > 0 ? GetConvertDataFormat(GetDays(time)) : "0");
            result = result.Replace("[2]", GetConvertDataFormat(GetHours(time)));
            result = result.Replace("[4]", GetConvertDataFormat(GetMins(time)));
            result = result.Replace("[6]", GetConvertDataFormat(GetSecs(time)));
            return result;
        }

        result = GetDateTimeText();
        // The clock form uses total hours without wrapping at 24, so 90061 seconds shows as
        // "25:01:01".
        result = result.Replace("[0]", GetConvertDataFormat(GetHours(time, true)));
        result = result.Replace("[1]", GetConvertDataFormat(GetMins(time)));
        result = result.Replace("[2]", GetConvertDataFormat(GetSecs(time)));
        return result;
    }

    public static bool IsLimitedTime(int time)
    {
        return GetSecs(time) < 0;
    }

    public static int GetSecs(int time)
    {
        return time % MULTIPLIER_MINS_TO_SECS;
    }

    public static int GetMins(int time)
    {
        return (time / MULTIPLIER_MINS_TO_SECS) % MULTIPLIER_MINS_TO_SECS;
    }

    public static int GetHours(int time, bool is24HourTime = false)
    {
        if (is24HourTime)
        {
            return time / MULTIPLIER_HOURS_TO_SECS;
        }

        return (time / MULTIPLIER_HOURS_TO_SECS) % 24;
    }

    public static int GetDays(int time)
    {
        return time / MULTIPLIER_DAYS_TO_SECS;
    }

    public static int GetConvertTimeStamp(int time)
    {
        if (Global.systemLanguage == CurrLang.eTaiwan)
        {
            // Subtracting the negative constant adds 3600 seconds.
            return time - TAIWAN_TIME;
        }

        return time;
    }

    static string GetConvertDataFormat(int time)
    {
        if (time <= 0)
        {
            time = 0;
        }

        return string.Format("{0:D2}", time);
    }

    static string GetDateTimeText()
    {
        return "[0]:[1]:[2]";
    }

    static string GetDateText()
    {
        // Only the odd placeholders get unit labels here. GetDate fills the even ones with
        // numbers.
        string result = "[0][1][2][3][4][5][6][7]";
        switch (Global.systemLanguage)
        {
            case CurrLang.eJapan:
                {
                    result = result.Replace("[1]", "日 ");
                    result = result.Replace("[3]", "時間 ");
                    result = result.Replace("[5]", "分 ");
                    result = result.Replace("[7]", "秒 ");
                    break;
                }
            default:
                {
                    result = result.Replace("[1]", "d ");
                    result = result.Replace("[3]", "h ");
                    result = result.Replace("[5]", "m ");
                    result = result.Replace("[7]", "s ");
                    break;
                }
        }
        return result;
    }
}
