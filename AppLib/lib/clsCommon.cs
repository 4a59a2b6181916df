using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using AppLib.IngressLib;
using MySqlConnector;

namespace AppLib.lib
{
    /// <summary>
    /// Conversions and the data access that the screens use. The ADO.NET provider is the one
    /// that SystemSettings.Database names, with SystemSettings.ConnectionString.
    /// </summary>
    public static partial class clsCommon
    {
        #region Conversions

        /// <summary>Any value as int; what does not parse (null, DBNull, text) gives 0.</summary>
        public static int ToInt(this object value)
        {
            if (value == null || value == DBNull.Value) return 0;
            if (value is bool b) return b ? 1 : 0;
            string s = value.ToString().Trim();
            if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)
                && d >= int.MinValue && d <= int.MaxValue) return (int)d;
            return 0;
        }

        /// <summary>"1", "true", "yes", "y" (any case) and non-zero numbers are true; the rest false.</summary>
        public static bool ToBoolean(this object value)
        {
            if (value == null || value == DBNull.Value) return false;
            if (value is bool b) return b;
            string s = value.ToString().Trim().ToUpperInvariant();
            if (s == "TRUE" || s == "YES" || s == "Y" || s == "T") return true;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d != 0;
            return false;
        }

        /// <summary>Any value as DateTime, read in the current culture, then invariant; else DateTime.MinValue.</summary>
        public static DateTime ToDateTime(this object value)
        {
            if (value == null || value == DBNull.Value) return DateTime.MinValue;
            if (value is DateTime dt) return dt;
            string s = value.ToString().Trim();
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt)) return dt;
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)) return dt;
            return DateTime.MinValue;
        }

        /// <summary>Any value as text; null and DBNull give empty text.</summary>
        public static string ToString(object value)
        {
            return value == null || value == DBNull.Value ? string.Empty : value.ToString();
        }

        /// <summary>Any value as double (current culture, then invariant); else 0.</summary>
        public static double ToDouble(this object value)
        {
            if (value == null || value == DBNull.Value) return 0;
            string s = value.ToString().Trim();
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out double d)) return d;
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        /// <summary>Any value as long; else 0.</summary>
        public static long ToLong(object value)
        {
            if (value == null || value == DBNull.Value) return 0;
            return long.TryParse(value.ToString().Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long l) ? l : (long)ToDouble(value);
        }

        /// <summary>Any value as decimal (current culture, then invariant); else 0.</summary>
        public static decimal ToDecimal(object value)
        {
            if (value == null || value == DBNull.Value) return 0;
            string s = value.ToString().Trim();
            if (decimal.TryParse(s, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal d)) return d;
            return decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        /// <summary>1 for true, 0 for false or unset.</summary>
        public static int ConvertBoolToInt(bool? value)
        {
            return value == true ? 1 : 0;
        }

        /// <summary>The date part as yyyy-MM-dd; empty when the value is no date.</summary>
        public static string ToDate(object value)
        {
            DateTime dt = ToDateTime(value);
            return dt == DateTime.MinValue ? string.Empty : dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>The value as a date in <paramref name="format"/>; empty when it is no date.</summary>
        public static string ToDateFormat(object value, string format)
        {
            DateTime dt = ToDateTime(value);
            return dt == DateTime.MinValue ? string.Empty : dt.ToString(format);
        }

        /// <summary>The value as a date in the date part of SystemSettings.DateFormat; empty when it is no date.</summary>
        public static string ToDateFormat(object value)
        {
            return ToDateFormat(value, clsFuncs.GetToStringDateFormat());
        }

        /// <summary>The value as yyyy-MM-dd HH:mm:ss (24-hour); empty when it is no date.</summary>
        public static string ToDateFormat_24Hour(object value)
        {
            return ToDateFormat(value, "yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>The value in SystemSettings.DateTimeFormat and calendar, without the weekday (ddd, dddd).</summary>
        public static string ToDateFormatByCalendarType_NoDDD(object value)
        {
            DateTime dt = ToDateTime(value);
            if (dt == DateTime.MinValue) return string.Empty;
            string format = Regex.Replace(SystemSettings.DateTimeFormat ?? string.Empty, @"d{3,}[\s,]*", string.Empty).Trim();
            return ToDateTimeFormatByCalendarType(dt, format);
        }

        /// <summary>The time as hours and minutes, in the 12- or 24-hour form of SystemSettings.TimeFormat.</summary>
        public static string ToTimeFormat_NoSeconds(DateTime value)
        {
            return value.ToString(SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? "hh:mm tt" : "HH:mm");
        }

        /// <summary>Now.</summary>
        public static DateTime GetDateTime()
        {
            return DateTime.Now;
        }

        /// <summary>Now as yyyy-MM-dd HH:mm:ss.</summary>
        public static string GetCurrentDateTime()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>Today as yyyy-MM-dd.</summary>
        public static string GetCurrentDate()
        {
            return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>The time now as HH:mm:ss.</summary>
        public static string GetCurrentTime()
        {
            return DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>Now in the settings' date-time format and calendar, for report and progress lines.</summary>
        public static string GetCurrentDateTime_ReportFormat()
        {
            return ToDateTimeFormatByCalendarType(DateTime.Now);
        }

        /// <summary>The time now as HH:mm:ss, for status lines.</summary>
        public static string GetCurrentTime_StatusFormat()
        {
            return DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>The date-time format in which values are exchanged as text.</summary>
        public static string All_DateTime_Format()
        {
            return "yyyy-MM-dd HH:mm:ss";
        }

        /// <summary>
        /// A .NET date-time pattern (dd/MM/yyyy HH:mm:ss) as the database's pattern: DATE_FORMAT
        /// codes for MySQL, the same pattern (FORMAT) for SQL Server and the rest.
        /// </summary>
        public static string GetSQLDateTimeFormat(string format)
        {
            if (SystemSettings.Database != DatabaseType.MySQL) return format;
            return Regex.Replace(format ?? string.Empty, "yyyy|yy|MMMM|MMM|MM|M|dddd|ddd|dd|d|HH|H|hh|h|mm|ss|tt", t =>
            {
                switch (t.Value)
                {
                    case "yyyy": return "%Y";
                    case "yy": return "%y";
                    case "MMMM": return "%M";
                    case "MMM": return "%b";
                    case "MM": return "%m";
                    case "M": return "%c";
                    case "dddd": return "%W";
                    case "ddd": return "%a";
                    case "dd": return "%d";
                    case "d": return "%e";
                    case "HH": return "%H";
                    case "H": return "%k";
                    case "hh": return "%h";
                    case "h": return "%l";
                    case "mm": return "%i";
                    case "ss": return "%s";
                    default: return "%p";
                }
            });
        }

        /// <summary>The last day of the month of <paramref name="value"/>, in the chosen calendar.</summary>
        public static DateTime GetLastDayOfMonthByCalendarType(DateTime value)
        {
            Calendar calendar = GetCalendar();
            int y = calendar.GetYear(value), m = calendar.GetMonth(value);
            return calendar.ToDateTime(y, m, calendar.GetDaysInMonth(y, m), 0, 0, 0, 0);
        }

        /// <summary>The first day of the month of <paramref name="value"/>, in the chosen calendar.</summary>
        public static DateTime GetFirstDayOfMonthByCalendarType(DateTime value)
        {
            Calendar calendar = GetCalendar();
            return calendar.ToDateTime(calendar.GetYear(value), calendar.GetMonth(value), 1, 0, 0, 0, 0);
        }

        /// <summary>The last day of the (Gregorian) month of <paramref name="value"/>.</summary>
        public static DateTime GetLastDayOfMonth(DateTime value)
        {
            return new DateTime(value.Year, value.Month, DateTime.DaysInMonth(value.Year, value.Month));
        }

        /// <summary>The last day of a (Gregorian) month of a year.</summary>
        public static DateTime GetLastDayOfMonth(int month, int year)
        {
            return new DateTime(year, month, DateTime.DaysInMonth(year, month));
        }

        // The .NET calendar of SystemSettings.Calendar; Gregorian where .NET has none.
        private static Calendar GetCalendar()
        {
            switch (SystemSettings.Calendar)
            {
                case CalendarType.Persian: return new PersianCalendar();
                case CalendarType.Hijri: return new HijriCalendar();
                case CalendarType.Minguo: return new TaiwanCalendar();
                default: return new GregorianCalendar();
            }
        }

        /// <summary>Compares two texts as dates (for grid sorting); texts that are no dates sort first.</summary>
        public static int DateCompare(string value1, string value2)
        {
            return ToDateTime(value1).CompareTo(ToDateTime(value2));
        }

        /// <summary>Compares two texts with runs of digits compared as numbers ("A2" before "A10").</summary>
        public static int SortAlphaNumeric(string value1, string value2)
        {
            return CompareNatural(value1, value2);
        }

        /// <summary>Compares two texts with runs of digits compared as numbers ("A2" before "A10").</summary>
        public static int CompareNatural(string value1, string value2)
        {
            string[] a = Regex.Split(value1 ?? string.Empty, @"(\d+)"), b = Regex.Split(value2 ?? string.Empty, @"(\d+)");
            for (int i = 0; i < a.Length && i < b.Length; i++)
            {
                int c = (i % 2 == 1 && a[i].Length < 19 && b[i].Length < 19)
                    ? long.Parse(a[i]).CompareTo(long.Parse(b[i]))
                    : string.Compare(a[i], b[i], StringComparison.CurrentCultureIgnoreCase);
                if (c != 0) return c;
            }
            return a.Length.CompareTo(b.Length);
        }

        /// <summary>Drops the last <paramref name="count"/> characters; a shorter text becomes empty.</summary>
        public static string RemoveLastChar(string value, int count)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            return value.Length <= count ? string.Empty : value.Substring(0, value.Length - count);
        }

        /// <summary>True when the text is a literal IPv4 address (four numbers 0-255).</summary>
        public static bool IsIP(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return false;
            string[] parts = value.Trim().Split('.');
            if (parts.Length != 4) return false;
            foreach (string p in parts)
            {
                if (p.Length == 0 || p.Length > 3 || !int.TryParse(p, NumberStyles.None, CultureInfo.InvariantCulture, out int n) || n > 255)
                    return false;
            }
            return true;
        }

        /// <summary>Resolves a host name to its first IPv4 address; empty when it cannot be resolved.</summary>
        public static string GetIpAddressByURL(string url)
        {
            try
            {
                string host = url.Trim();
                if (Uri.TryCreate(host, UriKind.Absolute, out Uri uri) && !string.IsNullOrEmpty(uri.Host)) host = uri.Host;
                foreach (IPAddress ip in Dns.GetHostAddresses(host))
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork) return ip.ToString();
                }
            }
            catch { }
            return string.Empty;
        }

        /// <summary>The date/time in SystemSettings.DateTimeFormat and the chosen calendar.</summary>
        public static string ToDateTimeFormatByCalendarType(this DateTime value)
        {
            return ToDateTimeFormatByCalendarType(value, SystemSettings.DateTimeFormat);
        }

        /// <summary>A date-time text in <paramref name="format"/> and the chosen calendar; empty when it is no date.</summary>
        public static string ToDateTimeFormatByCalendarType(string value, string format)
        {
            DateTime dt = ToDateTime(value);
            return dt == DateTime.MinValue ? string.Empty : ToDateTimeFormatByCalendarType(dt, format);
        }

        /// <summary>A date-time text in SystemSettings.DateTimeFormat and the chosen calendar; empty when it is no date.</summary>
        public static string ToDateTimeFormatByCalendarType(this string value)
        {
            DateTime dt = ToDateTime(value);
            return dt == DateTime.MinValue ? string.Empty : ToDateTimeFormatByCalendarType(dt);
        }

        /// <summary>
        /// The date/time in <paramref name="format"/>, with year, month and day taken from the
        /// calendar that SystemSettings.Calendar names; time parts and the rest of the pattern are
        /// formatted as usual.
        /// </summary>
        public static string ToDateTimeFormatByCalendarType(DateTime value, string format)
        {
            if (string.IsNullOrEmpty(format)) format = "G";
            int y, m, d;
            switch (SystemSettings.Calendar)
            {
                case CalendarType.Ethiopian: ToEthiopian(value, out y, out m, out d); break;
                case CalendarType.Persian: FromCalendar(new PersianCalendar(), value, out y, out m, out d); break;
                case CalendarType.Hijri: FromCalendar(new HijriCalendar(), value, out y, out m, out d); break;
                case CalendarType.Minguo: FromCalendar(new TaiwanCalendar(), value, out y, out m, out d); break;
                // Gregorian, and Nepali, which has no calendar here, keep the Gregorian date.
                default: return value.ToString(format);
            }
            // Date tokens outside quotes become quoted literals of the calendar's numbers.
            string pattern = Regex.Replace(format, "'[^']*'|yyyy|yy|MM|M(?!M)|dd(?!d)|(?<!d)d(?!d)", t =>
            {
                switch (t.Value)
                {
                    case "yyyy": return "'" + y.ToString("0000") + "'";
                    case "yy": return "'" + (y % 100).ToString("00") + "'";
                    case "MM": return "'" + m.ToString("00") + "'";
                    case "M": return "'" + m + "'";
                    case "dd": return "'" + d.ToString("00") + "'";
                    case "d": return "'" + d + "'";
                    default: return t.Value;
                }
            });
            return value.ToString(pattern);
        }

        private static void FromCalendar(Calendar calendar, DateTime value, out int year, out int month, out int day)
        {
            year = calendar.GetYear(value);
            month = calendar.GetMonth(value);
            day = calendar.GetDayOfMonth(value);
        }

        /// <summary>Ethiopian year, month (1-13) and day of a Gregorian date, by day numbers.</summary>
        private static void ToEthiopian(DateTime value, out int year, out int month, out int day)
        {
            // Julian day number of the date, then counted from the Ethiopian epoch (JDN 1723856).
            int a = (14 - value.Month) / 12, yy = value.Year + 4800 - a, mm = value.Month + 12 * a - 3;
            int jdn = value.Day + (153 * mm + 2) / 5 + 365 * yy + yy / 4 - yy / 100 + yy / 400 - 32045;
            int r = (jdn - 1723856) % 1461, n = (r % 365) + 365 * (r / 1460);
            year = 4 * ((jdn - 1723856) / 1461) + r / 365 - r / 1460;
            month = n / 30 + 1;
            day = n % 30 + 1;
        }

        #endregion

        #region Texts

        /// <summary>A backslash before each backslash and single quote, for a value inside a quoted SQL literal.</summary>
        public static string AddSlashToSpecialChar(string value)
        {
            return (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>The text without any white space.</summary>
        public static string RemoveWhiteSpace(string value)
        {
            return Regex.Replace(value ?? string.Empty, @"\s+", string.Empty);
        }

        /// <summary>Only the digits of the text.</summary>
        public static string FilterNumbers(string value)
        {
            return Regex.Replace(value ?? string.Empty, @"[^0-9]", string.Empty);
        }

        /// <summary>True when the text is not empty and holds digits only.</summary>
        public static bool String_IsDigitsOnly(string value)
        {
            return !string.IsNullOrEmpty(value) && Regex.IsMatch(value, "^[0-9]+$");
        }

        /// <summary>True when the text is a number.</summary>
        public static bool IsNumber(string value)
        {
            return double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out _);
        }

        /// <summary>True for odd numbers.</summary>
        public static bool IsOddNumber(int value)
        {
            return value % 2 != 0;
        }

        /// <summary>True when the text is a literal IPv4 address.</summary>
        public static bool IsIPAddress(string value)
        {
            return IsIP(value);
        }

        /// <summary>True when the text holds a character other than letters, digits and white space.</summary>
        public static bool IsContainSpecialChar(string value)
        {
            return Regex.IsMatch(value ?? string.Empty, @"[^\p{L}\p{Nd}\s]");
        }

        /// <summary>The text in double quotes.</summary>
        public static string WrapWithQuotes(string value)
        {
            return "\"" + value + "\"";
        }

        /// <summary>The text as a quoted SQL literal (single quotes doubled).</summary>
        public static string AddQuote(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>The text with the wildcards of a DataTable LIKE filter ([, ], *, %) bracketed and quotes doubled.</summary>
        public static string EscapeLikeValue(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value ?? string.Empty)
            {
                if (c == ']' || c == '[' || c == '*' || c == '%') sb.Append('[').Append(c).Append(']');
                else if (c == '\'') sb.Append("''");
                else sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>The lines joined with new lines.</summary>
        public static string JoinStringWithEnter(params string[] lines)
        {
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>Base64 of the UTF-8 text.</summary>
        public static string EncodeTo64String(string value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value ?? string.Empty));
        }

        /// <summary>The text that EncodeTo64String made; empty for what is not Base64.</summary>
        public static string DecodeFrom64String(string value)
        {
            try { return Encoding.UTF8.GetString(Convert.FromBase64String(value ?? string.Empty)); }
            catch (FormatException) { return string.Empty; }
        }

        /// <summary>A message text with the written "\n" turned into new lines.</summary>
        public static string ReplaceStringMessageSlash(string value)
        {
            return (value ?? string.Empty).Replace("\\r\\n", Environment.NewLine).Replace("\\n", Environment.NewLine);
        }

        /// <summary>The message with the item's name: in place of {0}, else after it in brackets.</summary>
        public static string ShowStringMessage_AddItemName(string message, string itemName)
        {
            return message.Contains("{0}") ? message.Replace("{0}", itemName) : message + " [" + itemName + "]";
        }

        /// <summary>The message with the item's name: in place of {0}, else after it.</summary>
        public static string ShowStringMessage_AddItemName_NoBorder(string message, string itemName)
        {
            return message.Contains("{0}") ? message.Replace("{0}", itemName) : message + " " + itemName;
        }

        /// <summary>A confirmation with the tree node's name, as ShowStringMessage_AddItemName.</summary>
        public static string ReplaceStringMessage_AddConfirmNodeName(string message, string nodeName)
        {
            return ShowStringMessage_AddItemName(message, nodeName);
        }

        /// <summary>The Data entries of an exception, one "key: value" a line.</summary>
        public static string GetExceptionData(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            foreach (System.Collections.DictionaryEntry e in ex.Data) sb.AppendLine(e.Key + ": " + e.Value);
            return sb.ToString();
        }

        /// <summary>The class and method that called this one, as Class.Method.</summary>
        public static string GetCurrentClassAndMethod(int offset)
        {
            System.Reflection.MethodBase m = new System.Diagnostics.StackFrame(1).GetMethod();
            return m == null ? string.Empty : m.DeclaringType?.Name + "." + m.Name;
        }

        /// <summary>The pattern with {CLS} and {METHOD} replaced by the caller's class and method.</summary>
        public static string GetCurrentRuntime(string pattern)
        {
            System.Reflection.MethodBase m = new System.Diagnostics.StackFrame(1).GetMethod();
            return (pattern ?? string.Empty).Replace("{CLS}", m?.DeclaringType?.Name).Replace("{METHOD}", m?.Name);
        }

        /// <summary>The values of one column, joined with commas (for an IN list).</summary>
        public static string GetQueryString(DataTable table, int column)
        {
            List<string> values = new List<string>();
            foreach (DataRow row in table.Rows) values.Add(row[column].ToString());
            return string.Join(",", values);
        }

        /// <summary>The values of the first column, joined with commas (for an IN list).</summary>
        public static string GetQueryString(DataTable table)
        {
            return GetQueryString(table, 0);
        }

        /// <summary>The keys of the dictionary, joined with commas (for an IN list).</summary>
        public static string GetQueryString<TValue>(IDictionary<string, TValue> values)
        {
            return string.Join(",", values.Keys);
        }

        /// <summary>All bytes of a stream, from its start.</summary>
        public static byte[] ToByteArray(System.IO.Stream stream)
        {
            if (stream.CanSeek) stream.Position = 0;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        #endregion

        #region Names that the screens share

        public const bool FALSE = false;
        public const string MY_TRUE = "1";
        public const string MY_FALSE = "0";
        public const string RecordSeparator = "\u001e";
        public const string GroupSeparator = "\u001d";
        public const string DateFormatOdbc = "yyyy-MM-dd HH:mm:ss";
        public static readonly string SOFTWARE_PATH = AppDomain.CurrentDomain.BaseDirectory;
        public const string REST_ENTRY = "REST_ENTRY";
        public const string SAM_USER_ID = "SAM_USER_ID";
        public const string SAM_USER_NAME = "SAM_USER_NAME";
        public const string SAM_USER_FIRST_NAME = "SAM_USER_FIRST_NAME";
        public const string E_EMPLOYEE_ID = "E_EMPLOYEE_ID";
        public const string REPORT_ID = "REPORT_ID";
        public const string REPORT_NAME = "REPORT_NAME";
        public const string REPORT_EXPORT = "REPORT_EXPORT";
        public const string REPORT_EXPORT_AMANO = "REPORT_EXPORT_AMANO";
        public const string REPORT_EXPORT_MILLION_SG = "REPORT_EXPORT_MILLION_SG";
        public const string REPORT_UPDATE_BY = "REPORT_UPDATE_BY";
        public const string REPORT_LOCATION = "REPORT_LOCATION";
        public const string REPORT_FILENAME = "REPORT_FILENAME";
        public const string REPORT_COMPANY_CODE = "REPORT_COMPANY_CODE";
        public const string REPORT_ATT_T3 = "REPORT_ATT_T3";
        public const string REPORT_ATT_T4 = "REPORT_ATT_T4";
        public const string EXPORT_ID = "EXPORT_ID";
        public const string EXPORT_RULE = "EXPORT_RULE";
        public const string EXPORT_LOADING = "EXPORT_LOADING";
        public const string ATTENDANCE_ALL_USER = "ATTENDANCE_ALL_USER";
        public const string SYSTEM_WIDE = "SYSTEM_WIDE";
        public const string ContentName_DoorListing = "ContentName_DoorListing";
        public const string ReportNameKey = "ReportNameKey";
        public const string IDFilterKey = "IDFilterKey";
        public const string DimensionIDKey = "DimensionIDKey";
        public const string SortOrderByKey = "SortOrderByKey";
        public const string SortOrderByDirectionKey = "SortOrderByDirectionKey";
        // The door selection's columns (DoorSelection, wDoor: the door's ID, name and group), which pnlReport_Door reads its picks by.
        public const string DoorIDKey = "DoorID";
        public const string DoorNameKey = "DoorName";
        public const string CenterNameKey = "Index";
        public const string Door_All = "Door_All";
        public const string ExceptionCaption = "ExceptionCaption";
        public const string sPresence_In = "sPresence_In";
        public const string sPresence_Out = "sPresence_Out";
        public const string sAuditVerificationNumber = "sAuditVerificationNumber";
        // pnlRosterExpandShift names an automatic roster so and lists the schedules only for it.
        public const string iAutoSchedule = "Automatic Schedule";
        public const string sSW_ERROR_CODE = "sSW_ERROR_CODE";
        public const string PUB = "PUB";
        // The settings page's watermark display as Store_Report stores it: its place in the list.
        public const string WATERMARKDISPLAY_SINGLE = "0";
        public const string WATERMARKDISPLAY_MULTIPLE = "1";
        public const string WATERMARKDISPLAY_MOVE = "2";

        /// <summary>Kinds of biometric templates.</summary>
        public enum BioType
        {
            Fingerprint,
            Face
        }

        #endregion

        #region Screens and the machine

        /// <summary>
        /// Sets the thread's culture to en-US, in which the screens build and read their date and
        /// number texts; the culture of the PC is kept in SystemSettings.CulturePC the first time.
        /// </summary>
        public static void SetLocale()
        {
            if (!pcCultureKept)
            {
                SystemSettings.CulturePC = System.Threading.Thread.CurrentThread.CurrentCulture;
                pcCultureKept = true;
            }
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
        }

        private static bool pcCultureKept;

        /// <summary>A grid column header template that shows the text.</summary>
        public static System.Windows.DataTemplate StringToDataTemplate(string text)
        {
            System.Windows.FrameworkElementFactory block = new System.Windows.FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
            block.SetValue(System.Windows.Controls.TextBlock.TextProperty, text);
            return new System.Windows.DataTemplate { VisualTree = block };
        }

        /// <summary>A tree item that shows an image (a pack or site-of-origin path) before its text.</summary>
        public static System.Windows.Controls.TreeViewItem CreateMenuItem(string text, string imagePath, bool isExpanded, bool isSelected)
        {
            System.Windows.Controls.StackPanel panel = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
            System.Windows.Controls.Image image = new System.Windows.Controls.Image { Width = 16, Height = 16, Margin = new System.Windows.Thickness(0, 0, 4, 0) };
            try { image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath, UriKind.RelativeOrAbsolute)); }
            catch (Exception) { }
            panel.Children.Add(image);
            panel.Children.Add(new System.Windows.Controls.TextBlock { Text = text });
            return new System.Windows.Controls.TreeViewItem { Header = panel, IsExpanded = isExpanded, IsSelected = isSelected };
        }

        /// <summary>Compares two texts by their time of day (for grid sorting); texts that are no times sort first.</summary>
        public static int CompareTime(string value1, string value2)
        {
            DateTime a = ToDateTime(value1), b = ToDateTime(value2);
            if (a == DateTime.MinValue || b == DateTime.MinValue) return a.CompareTo(b);
            return a.TimeOfDay.CompareTo(b.TimeOfDay);
        }

        /// <summary>True when the point (relative to the control) lies on a vertical scroll bar inside it.</summary>
        public static bool IsVerticalScrollBar(object sender, System.Windows.Point position)
        {
            System.Windows.Controls.Primitives.ScrollBar bar = HitAncestor<System.Windows.Controls.Primitives.ScrollBar>(sender, position);
            return bar != null && bar.Orientation == System.Windows.Controls.Orientation.Vertical;
        }

        /// <summary>True when the point (relative to the tree) lies on the header of a tree item, not on its children.</summary>
        public static bool IsHeaderItem(object sender, System.Windows.Point position)
        {
            System.Windows.Media.Visual visual = sender as System.Windows.Media.Visual;
            if (visual == null) return false;
            System.Windows.DependencyObject hit = System.Windows.Media.VisualTreeHelper.HitTest(visual, position)?.VisualHit;
            for (System.Windows.DependencyObject d = hit; d != null; d = System.Windows.Media.VisualTreeHelper.GetParent(d))
            {
                if (d is System.Windows.Controls.ItemsPresenter) return false;
                if (d is System.Windows.Controls.TreeViewItem) return true;
            }
            return false;
        }

        private static T HitAncestor<T>(object sender, System.Windows.Point position) where T : System.Windows.DependencyObject
        {
            System.Windows.Media.Visual visual = sender as System.Windows.Media.Visual;
            if (visual == null) return null;
            System.Windows.DependencyObject hit = System.Windows.Media.VisualTreeHelper.HitTest(visual, position)?.VisualHit;
            for (System.Windows.DependencyObject d = hit; d != null; d = System.Windows.Media.VisualTreeHelper.GetParent(d))
                if (d is T found) return found;
            return null;
        }

        /// <summary>
        /// The COM port of a terminal attached by USB (a serial device whose name holds "USB" and
        /// "(COMn)") and the baud rate to use with it; false when there is none.
        /// </summary>
        public static bool GetZkem_USBCommPortInfo(ref int baudRate, ref int commPort)
        {
            try
            {
                using (System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher(
                    "SELECT Name FROM Win32_PnPEntity WHERE Name LIKE '%(COM%'"))
                {
                    foreach (System.Management.ManagementBaseObject device in searcher.Get())
                    {
                        string name = device["Name"]?.ToString() ?? string.Empty;
                        Match m = Regex.Match(name, @"\(COM(\d+)\)");
                        if (m.Success && name.IndexOf("USB", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            commPort = int.Parse(m.Groups[1].Value);
                            baudRate = 115200;
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex) { LastException = ex; }
            return false;
        }

        #endregion

        #region Data access

        /// <summary>The last error that a query or statement here met (DatabaseManagement.GetLastExceptionInfo).</summary>
        internal static Exception LastException;

        /// <summary>A new, closed connection of the provider that SystemSettings.Database names (to SystemSettings.ConnectionString unless given).</summary>
        internal static DbConnection CreateConnection(string connectionString = null)
        {
            connectionString = connectionString ?? SystemSettings.ConnectionString;
            switch (SystemSettings.Database)
            {
                case DatabaseType.MySQL: return new MySqlConnection(connectionString);
                case DatabaseType.MSSQLServer: return new SqlConnection(connectionString);
                case DatabaseType.MDB:
                case DatabaseType.OLEDB: return new OleDbConnection(connectionString);
                case DatabaseType.ODBC: return new System.Data.Odbc.OdbcConnection(connectionString);
                default: throw new NotSupportedException("Database type " + SystemSettings.Database + " is not supported.");
            }
        }

        private static DbCommand CreateCommand(DbConnection connection, string sql, IDictionary<string, object> parameters)
        {
            DbCommand cmd = connection.CreateCommand();
            cmd.CommandText = sql;
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> p in parameters)
                {
                    DbParameter prm = cmd.CreateParameter();
                    prm.ParameterName = p.Key;
                    prm.Value = p.Value ?? DBNull.Value;
                    cmd.Parameters.Add(prm);
                }
            }
            return cmd;
        }

        /// <summary>Runs a query and returns its rows; an empty table when it fails.</summary>
        public static DataTable SQLDataTable(string sql)
        {
            return SQLDataTable(sql, null);
        }

        /// <summary>Runs a query with named parameters (@name) and returns its rows; an empty table when it fails.</summary>
        internal static DataTable SQLDataTable(string sql, IDictionary<string, object> parameters)
        {
            DataTable dt = new DataTable();
            try
            {
                using (DbConnection con = CreateConnection())
                {
                    con.Open();
                    using (DbCommand cmd = CreateCommand(con, sql, parameters))
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        dt.Load(reader);
                    }
                }
            }
            catch (Exception ex) { LastException = ex; }
            return dt;
        }

        /// <summary>The first column of the first row as text; empty when there is none or the query fails.</summary>
        public static string SQLGetSingleRecord(string sql)
        {
            return SQLGetSingleRecord(sql, null);
        }

        internal static string SQLGetSingleRecord(string sql, IDictionary<string, object> parameters)
        {
            try
            {
                using (DbConnection con = CreateConnection())
                {
                    con.Open();
                    using (DbCommand cmd = CreateCommand(con, sql, parameters))
                    {
                        object o = cmd.ExecuteScalar();
                        return o == null || o == DBNull.Value ? string.Empty : o.ToString();
                    }
                }
            }
            catch (Exception ex) { LastException = ex; }
            return string.Empty;
        }

        /// <summary>Runs a statement; true when it ran.</summary>
        public static bool SQLUpdateCommand(string sql)
        {
            return SQLUpdateCommand(sql, null);
        }

        /// <summary>Runs a statement with named parameters (@name); true when it ran.</summary>
        internal static bool SQLUpdateCommand(string sql, IDictionary<string, object> parameters)
        {
            return SQLExecute(sql, parameters) >= 0;
        }

        /// <summary>Runs a statement with named parameters (@name); the rows it touched, -1 when it failed.</summary>
        internal static int SQLExecute(string sql, IDictionary<string, object> parameters)
        {
            try
            {
                using (DbConnection con = CreateConnection())
                {
                    con.Open();
                    using (DbCommand cmd = CreateCommand(con, sql, parameters))
                    {
                        return cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex) { LastException = ex; }
            return -1;
        }

        /// <summary>Runs each statement of a ";"-separated batch; true when all ran.</summary>
        public static bool SQLUpdateCommand_Split(string sql)
        {
            bool ok = true;
            foreach (string statement in (sql ?? string.Empty).Split(';'))
            {
                if (statement.Trim() != string.Empty && !SQLUpdateCommand(statement)) ok = false;
            }
            return ok;
        }

        /// <summary>As SQLUpdateCommand_Split.</summary>
        public static bool SQLUpdateCommand_Split_NoErrorLog(string sql)
        {
            return SQLUpdateCommand_Split(sql);
        }

        /// <summary>True when the query returns a row.</summary>
        public static bool SQLCheckRowExistCommand(string sql)
        {
            return SQLDataTable(sql).Rows.Count > 0;
        }

        /// <summary>A query on the push-device (ADMS) tables: no setting names their own database, so it runs on the main one.</summary>
        public static DataTable SQLDataTable_Awdms(string sql)
        {
            return SQLDataTable(sql);
        }

        /// <summary>A statement on the push-device (ADMS) tables: no setting names their own database, so it runs on the main one.</summary>
        public static bool SQLUpdateCommand_Awdms(string sql)
        {
            return SQLUpdateCommand(sql);
        }

        /// <summary>The OleDb connection string of an Excel workbook (.xls: Jet, else ACE), first row as header or not.</summary>
        public static string Excel_ConnectionString(string fileName, bool hasHeader)
        {
            string hdr = hasHeader ? "YES" : "NO";
            if (System.IO.Path.GetExtension(fileName).Equals(".xls", StringComparison.OrdinalIgnoreCase))
                return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fileName + ";Extended Properties=\"Excel 8.0;HDR=" + hdr + ";IMEX=1\"";
            return "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + fileName + ";Extended Properties=\"Excel 12.0 Xml;HDR=" + hdr + ";IMEX=1\"";
        }

        /// <summary>The rows of a dBase (.dbf) file, read through the Jet dBase driver; an empty table when it fails.</summary>
        public static DataTable DBFDataTable(string fileName)
        {
            DataTable dt = new DataTable();
            try
            {
                string folder = System.IO.Path.GetDirectoryName(fileName);
                using (OleDbConnection con = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + folder + ";Extended Properties=dBASE IV;"))
                using (OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT * FROM [" + System.IO.Path.GetFileName(fileName) + "]", con))
                {
                    adapter.Fill(dt);
                }
            }
            catch (Exception ex) { LastException = ex; }
            return dt;
        }

        #endregion
    }
}
