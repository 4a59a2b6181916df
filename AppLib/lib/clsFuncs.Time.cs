using System;
using System.Collections.Generic;
using System.Globalization;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        private static readonly string[] arrTimeOfDayFormats = { "H:mm", "HH:mm", "H:mm:ss", "HH:mm:ss", "h:mm tt", "hh:mm tt", "h:mm:ss tt", "hh:mm:ss tt", "HHmm", "Hmm" };

        /// <summary>The time of day that a text names ("HH:mm", "HHmm", "hh:mm tt", a date and time); null when it names none.</summary>
        private static TimeSpan? ParseTimeOfDay(string sTime)
        {
            string sText = (sTime ?? string.Empty).Trim();
            DateTime dtValue;
            if (DateTime.TryParseExact(sText, arrTimeOfDayFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtValue) ||
                DateTime.TryParseExact(sText, arrTimeOfDayFormats, CultureInfo.CurrentCulture, DateTimeStyles.None, out dtValue) ||
                DateTime.TryParse(sText, CultureInfo.CurrentCulture, DateTimeStyles.None, out dtValue))
                return dtValue.TimeOfDay;
            return null;
        }

        /// <summary>A number of minutes as "HH:mm" (hours may pass 24; a negative amount keeps its sign).</summary>
        private static string FormatHourMinute(int iMinutes)
        {
            string sSign = iMinutes < 0 ? "-" : string.Empty;
            iMinutes = Math.Abs(iMinutes);
            return sSign + (iMinutes / 60).ToString("00") + ":" + (iMinutes % 60).ToString("00");
        }

        /// <summary>A time of day ("HH:mm", "hh:mm tt") as minutes after midnight; 0 when it is not a time.</summary>
        public static int Convert_ProperMinute(string sTime)
        {
            TimeSpan? tsTime = ParseTimeOfDay(sTime);
            return tsTime.HasValue ? (int)tsTime.Value.TotalMinutes : 0;
        }

        /// <summary>A time of day as the four digits "HHmm" that a time zone string holds; "0000" when it is not a time.</summary>
        public static string Convert_ProperTimezone(string sTime)
        {
            TimeSpan? tsTime = ParseTimeOfDay(sTime);
            return tsTime.HasValue ? tsTime.Value.Hours.ToString("00") + tsTime.Value.Minutes.ToString("00") : "0000";
        }

        /// <summary>The four digits "HHmm" of a time zone string shown as "HH:mm"; other text is returned as it is.</summary>
        public static string Convert_ProperTimeDisplay(string sTime)
        {
            string sText = (sTime ?? string.Empty).Trim();
            if (sText.Length == 4 && int.TryParse(sText, NumberStyles.None, CultureInfo.InvariantCulture, out int iValue))
                return sText.Substring(0, 2) + ":" + sText.Substring(2, 2);
            return sText;
        }

        /// <summary>A number of minutes as "HH:mm".</summary>
        public static string Convert_ProperHourMinute(int iMinutes)
        {
            return FormatHourMinute(iMinutes);
        }

        /// <summary>
        /// Hours and minutes "H:mm" as hours with decimals ("1:30" is "1.50"); "0" for none, and
        /// text that is not "H:mm" is returned as it is.
        /// </summary>
        public static string ConvertHMToHH(string sHourMinute)
        {
            string sText = (sHourMinute ?? string.Empty).Trim();
            string[] arrParts = sText.Split(':');
            if (arrParts.Length != 2 || !int.TryParse(arrParts[0], out int iHours) || !int.TryParse(arrParts[1], out int iMinutes))
                return sText;
            int iTotal = Math.Abs(iHours) * 60 + iMinutes;
            if (iTotal == 0)
                return "0";
            return (sText.StartsWith("-") ? "-" : string.Empty) + (iTotal / 60m).ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>Hours with decimals ("1.5") as "HH:mm" ("01:30"); "H:mm" text is written as "HH:mm"; "00:00" for what is neither.</summary>
        public static string ConvertHHTOHM(string sHours)
        {
            return FormatHourMinute(GetTotalMinuteByHour(sHours));
        }

        /// <summary>An amount of hours, as "H:mm" or as hours with decimals, in minutes; 0 when it is neither.</summary>
        public static int GetTotalMinuteByHour(string sHours)
        {
            string sText = (sHours ?? string.Empty).Trim();
            bool isNegative = sText.StartsWith("-");
            sText = sText.TrimStart('-');
            int iMinutes = 0;
            string[] arrParts = sText.Split(':');
            if (arrParts.Length >= 2)
                iMinutes = clsCommon.ToInt(arrParts[0]) * 60 + clsCommon.ToInt(arrParts[1]);
            else if (decimal.TryParse(sText, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal dHours))
                iMinutes = (int)Math.Round(dHours * 60m);
            return isNegative ? -iMinutes : iMinutes;
        }

        /// <summary>A time of day "HH:mm" as minutes after midnight; 0 when it is not a time.</summary>
        public static int GetTotalMinute(this string sTime)
        {
            return Convert_ProperMinute(sTime);
        }

        /// <summary>
        /// A time of day as the program enters it (in the system's 12- or 24-hour form) as the
        /// 24-hour text that is stored: "HH:mm" (isWithColon) or the time zone digits "HHmm";
        /// empty when it is not a time.
        /// </summary>
        public static string ProcessDateTimeFormat(this string sTime, bool isWithColon = true)
        {
            TimeSpan? tsTime = ParseTimeOfDay(sTime);
            if (!tsTime.HasValue)
                return string.Empty;
            return tsTime.Value.Hours.ToString("00") + (isWithColon ? ":" : string.Empty) + tsTime.Value.Minutes.ToString("00");
        }

        /// <summary>A 24-hour time "HH:mm" in the 12-hour form "hh:mm tt"; other text is returned as it is.</summary>
        public static string Convert2400ToAMPM(string sTime)
        {
            TimeSpan? tsTime = ParseTimeOfDay(sTime);
            if (!tsTime.HasValue)
                return sTime;
            return DateTime.Today.Add(tsTime.Value).ToString("hh:mm tt", CultureInfo.InvariantCulture);
        }

        /// <summary>A 12-hour time "hh:mm tt" in the 24-hour form "HH:mm"; other text is returned as it is.</summary>
        public static string ConvertAMPMTo2400(string sTime)
        {
            TimeSpan? tsTime = ParseTimeOfDay(sTime);
            if (!tsTime.HasValue)
                return sTime;
            return tsTime.Value.Hours.ToString("00") + ":" + tsTime.Value.Minutes.ToString("00");
        }

        /// <summary>The pattern of a time in the system's time format: "hh:mm tt" for the 12-hour clock, else "HH:mm".</summary>
        public static string GetToStringTimeFormat()
        {
            return SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "hh:mm tt" : "HH:mm";
        }

        /// <summary>The time of the date and time with seconds, in the system's time format.</summary>
        public static string Process_Time(DateTime dtValue)
        {
            return dtValue.ToString(SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "hh:mm:ss tt" : "HH:mm:ss");
        }

        /// <summary>Every day from the first date to the last, both included.</summary>
        public static IEnumerable<DateTime> EachDay(DateTime dtFrom, DateTime dtTo)
        {
            for (DateTime dtDay = dtFrom.Date; dtDay <= dtTo.Date; dtDay = dtDay.AddDays(1))
                yield return dtDay;
        }

        /// <summary>
        /// A block "HHmmHHmm" of a time zone string (start and end of one day) as the number a
        /// door controller takes: the start's HHmm shifted left by 16 bits, plus the end's HHmm.
        /// </summary>
        public static long ConvertTimezoneTimeFormat_ToDecimal(string sStartEnd)
        {
            string sText = (sStartEnd ?? string.Empty).Trim();
            if (sText.Length < 8)
                return 0;
            return ((long)clsCommon.ToInt(sText.Substring(0, 4)) << 16) + clsCommon.ToInt(sText.Substring(4, 4));
        }
        /// <summary>A number of minutes as "HH:mm".</summary>
        public static string GetTotalHourByMinut(int iMinutes)
        {
            return FormatHourMinute(iMinutes);
        }

        /// <summary>The pattern of a date in the system's date format (its first part, e.g. "dd/MM/yyyy"); "yyyy-MM-dd" when none is set.</summary>
        public static string GetToStringDateFormat()
        {
            string sFormat = (SystemSettings.DateFormat ?? string.Empty).Trim().Split(' ')[0];
            return sFormat == string.Empty ? "yyyy-MM-dd" : sFormat;
        }
        /// <summary>
        /// A shortfall in minutes as hours and minutes in the sheet's number form "H.mm" (90 gives
        /// "1.30"), which its callers read as a decimal; "0.00" when there is none (zero or less).
        /// </summary>
        public static string GetTotalShort(int iMinutes)
        {
            iMinutes = Math.Max(iMinutes, 0);
            return (iMinutes / 60) + "." + (iMinutes % 60).ToString("00");
        }

        /// <summary>
        /// The date in the system's date format and calendar, with its time in the system's time
        /// format (isShowTime) and the given detail, such as who made the change, after a hyphen
        /// (isShowDetail, when there is one).
        /// </summary>
        public static string Process_DateTime(DateTime dtValue, string sDetail, bool isShowTime, bool isShowDetail)
        {
            string sText = clsCommon.ToDateTimeFormatByCalendarType(dtValue, GetToStringDateFormat());
            if (isShowTime)
                sText += " " + dtValue.ToString(GetToStringTimeFormat());
            if (isShowDetail && !string.IsNullOrWhiteSpace(sDetail))
                sText += " - " + sDetail.Trim();
            return sText;
        }
        /// <summary>The pattern of a time in the system's time format (as GetToStringTimeFormat).</summary>
        public static string GetSystemTimeFormat()
        {
            return GetToStringTimeFormat();
        }
        /// <summary>The pattern of a date and time in the system's formats (date, then time).</summary>
        public static string GetToStringDateTimeFormat()
        {
            return GetToStringDateFormat() + " " + GetToStringTimeFormat();
        }

        /// <summary>The pattern of a date and time with seconds in the system's formats.</summary>
        public static string GetToStringDateTimeFormatWithSecond()
        {
            return GetToStringDateFormat() + " " + (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "hh:mm:ss tt" : "HH:mm:ss");
        }

        /// <summary>The name of the date's weekday in the chosen language.</summary>
        public static string DateTime_GetDayOfWeek(DateTime dtValue)
        {
            return GetWeekdayNameByIndex((int)dtValue.DayOfWeek, SystemSettings.LanguageCode);
        }

        /// <summary>The time in milliseconds that the devices are given to answer (the setting; 5000 when unset or not a number).</summary>
        public static int GetDeviceConnectionTimeout(string sValue)
        {
            int iMilliseconds = clsCommon.ToInt(sValue);
            return iMilliseconds > 0 ? iMilliseconds : 5000;
        }
        /// <summary>A time of day as entered, as the 24-hour text "HH:mm:ss" that is stored (isWithColon), or "HHmmss"; empty when it is not a time.</summary>
        public static string ProcessDateTimeFormat_Second(string sTime, bool isWithColon)
        {
            TimeSpan? tsTime = ParseTimeOfDay(sTime);
            if (!tsTime.HasValue)
                return string.Empty;
            string sSeparator = isWithColon ? ":" : string.Empty;
            return tsTime.Value.Hours.ToString("00") + sSeparator + tsTime.Value.Minutes.ToString("00") + sSeparator + tsTime.Value.Seconds.ToString("00");
        }
    }
}
