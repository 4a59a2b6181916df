using System;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Minutes of a time amount written "H.mm", "H:mm" or "H,mm" (hours, then minutes); 0 when it is empty.</summary>
        private static int ReportTimeToMinutes(string sTime)
        {
            string sText = (sTime ?? string.Empty).Trim();
            bool isNegative = sText.StartsWith("-");
            string[] arrParts = sText.TrimStart('-').Split('.', ':', ',');
            int iMinutes = clsCommon.ToInt(arrParts[0]) * 60;
            if (arrParts.Length > 1)
                iMinutes += clsCommon.ToInt(arrParts[1].Length == 1 ? arrParts[1] + "0" : arrParts[1].Substring(0, Math.Min(2, arrParts[1].Length)));
            return isNegative ? -iMinutes : iMinutes;
        }

        /// <summary>
        /// The sum of two time amounts in hours and minutes ("H.mm" or "H:mm"; minutes past 59 carry
        /// into the hours): 1.45 and 0.30 give "2.15". The result is written "H.mm" when
        /// isDecimalForm (so the sheet can read it as a number), else "HH:mm".
        /// </summary>
        public static string Report_AddTwoStringTime(string sFirstTime, string sSecondTime, bool isDecimalForm)
        {
            int iMinutes = ReportTimeToMinutes(sFirstTime) + ReportTimeToMinutes(sSecondTime);
            if (!isDecimalForm)
                return FormatHourMinute(iMinutes);
            string sSign = iMinutes < 0 ? "-" : string.Empty;
            iMinutes = Math.Abs(iMinutes);
            return sSign + (iMinutes / 60) + "." + (iMinutes % 60).ToString("00");
        }

        /// <summary>
        /// Minutes as "HH:mm": a total of hours that may pass 24 (isTotalHours), else the time of
        /// day they come to on a 24-hour clock (1500 minutes give "01:00").
        /// </summary>
        public static string GetWOSHour(int iMinutes, bool isTotalHours)
        {
            if (!isTotalHours)
                iMinutes = ((iMinutes % 1440) + 1440) % 1440;
            return FormatHourMinute(iMinutes);
        }

        /// <summary>The pattern, with milliseconds, in which a card's issue time is kept and compared ("yyyy-MM-dd HH:mm:ss:fff").</summary>
        public static string Card_ConvertDateTime()
        {
            return "yyyy-MM-dd HH:mm:ss:fff";
        }

        /// <summary>
        /// The time a door controller gives a transaction, packed into one number of seconds (a
        /// month counted as 31 days and a year as 12 months from 2000), as "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        public static string Controller_ConvertTimeSecondToCheckTime(int iTimeSecond)
        {
            int iSecond = iTimeSecond % 60, iRest = iTimeSecond / 60;
            int iMinute = iRest % 60; iRest /= 60;
            int iHour = iRest % 24; iRest /= 24;
            int iDay = iRest % 31 + 1; iRest /= 31;
            int iMonth = iRest % 12 + 1;
            int iYear = iRest / 12 + 2000;
            return iYear.ToString("0000") + "-" + iMonth.ToString("00") + "-" + iDay.ToString("00") + " " +
                   iHour.ToString("00") + ":" + iMinute.ToString("00") + ":" + iSecond.ToString("00");
        }
    }
}
