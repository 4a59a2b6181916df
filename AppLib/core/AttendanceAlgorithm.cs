using System;
using System.Globalization;

namespace AppLib.core
{
    /// <summary>
    /// The rules of attendance records and pay periods.
    /// </summary>
    public static partial class AttendanceAlgorithm
    {
        /// <summary>The date-time format of times exchanged with the server.</summary>
        public const string c_ServerDateFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>The work codes that the payslip of the Sollevia layout counts as paid work.</summary>
        public static System.Collections.Generic.List<string> WorkCodeSollevia = new System.Collections.Generic.List<string>();

        /// <summary>
        /// The minutes from a start time to an end time of day; an end before the start is taken
        /// to be on the next day (a shift over midnight).
        /// </summary>
        public static int GetTotalHour(DateTime start, DateTime end)
        {
            int minutes = (int)(end.TimeOfDay - start.TimeOfDay).TotalMinutes;
            return minutes < 0 ? minutes + 24 * 60 : minutes;
        }

        /// <summary>
        /// The checksum stored with an attendance record: MD5 of its time (to the second), user
        /// and device serial number, so a changed record no longer matches. The caller's key (the
        /// way the record came in, which writers and checkers name differently) is not hashed.
        /// </summary>
        public static string AuditData_GetCheckSum(DateTime dateTime, string userID, string serialNo, string key)
        {
            return FTEncryption.MD5_Hash(dateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                + "|" + (userID ?? string.Empty).Trim() + "|" + (serialNo ?? string.Empty).Trim());
        }

        /// <summary>True when the record's checksum is the one AuditData_GetCheckSum gives for its values.</summary>
        public static bool AuditData_IsValidCheckSum(DateTime dateTime, string checkSum, string userID, string serialNo, string key)
        {
            return string.Equals(checkSum, AuditData_GetCheckSum(dateTime, userID, serialNo, key), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The pay period that holds <paramref name="date"/>. Weekly: from the last
        /// <paramref name="firstDayOfWeek"/> on or before the date, seven days; fortnightly: from
        /// the same day, fourteen days. Monthly: from the
        /// payroll day (<paramref name="payrollDate"/>, day of the month; 1 when empty, the month's
        /// last day when the month is shorter) on or before the date, to the day before the next.
        /// </summary>
        public static void GetNextAndLastPaymentDate(string payrollDate, DateTime date, PaymentFrequency frequency, DayOfWeek firstDayOfWeek,
            ref DateTime startDate, ref DateTime endDate)
        {
            date = date.Date;
            if (frequency == PaymentFrequency.Weekly || frequency == PaymentFrequency.Fortnightly)
            {
                startDate = date.AddDays(-(((int)date.DayOfWeek - (int)firstDayOfWeek + 7) % 7));
                endDate = startDate.AddDays(frequency == PaymentFrequency.Weekly ? 6 : 13);
                return;
            }
            int day = int.TryParse(payrollDate, out int d) && d >= 1 && d <= 31 ? d : 1;
            DateTime PayDay(DateTime month) => new DateTime(month.Year, month.Month, Math.Min(day, DateTime.DaysInMonth(month.Year, month.Month)));
            startDate = PayDay(date);
            if (startDate > date) startDate = PayDay(date.AddMonths(-1));
            endDate = PayDay(startDate.AddMonths(1)).AddDays(-1);
        }
    }
}
