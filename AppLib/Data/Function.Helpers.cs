using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using AppLib.IngressLib;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>Named parameters (@name, value, @name, value, ...) for clsCommon's SQL calls.</summary>
        private static Dictionary<string, object> P(params object[] nameValues)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
                parameters[(string)nameValues[i]] = nameValues[i + 1];
            return parameters;
        }

        /// <summary>A date/time text of the database shown in the chosen calendar and date/time format; text that is no date stays as it is.</summary>
        public static string ToDateTimeFormatByCalendarType(string value)
        {
            if (!DateTime.TryParse(value, out DateTime date)) return value;
            return clsCommon.ToDateTimeFormatByCalendarType(date);
        }

        /// <summary>A date text of the database shown in the chosen calendar and date format; text that is no date stays as it is.</summary>
        public static string ToDateFormatByCalendarType(string value)
        {
            if (!DateTime.TryParse(value, out DateTime date)) return value;
            return clsCommon.ToDateTimeFormatByCalendarType(date, string.IsNullOrEmpty(SystemSettings.DateFormat) ? "d" : clsFuncs.GetToStringDateFormat());
        }

        /// <summary>
        /// A date/time for display: <paramref name="format"/> when given, else the date format
        /// (<paramref name="dateOnly"/>) or the date/time format, with seconds only when
        /// <paramref name="withSeconds"/>.
        /// </summary>
        public static string Process_DateTime(DateTime value, string format, bool dateOnly, bool withSeconds)
        {
            if (string.IsNullOrEmpty(format))
            {
                if (dateOnly)
                    format = string.IsNullOrEmpty(SystemSettings.DateFormat) ? "d" : clsFuncs.GetToStringDateFormat();
                else
                {
                    format = string.IsNullOrEmpty(SystemSettings.DateTimeFormat) ? "G" : SystemSettings.DateTimeFormat;
                    if (!withSeconds) format = format.Replace(":ss", string.Empty);
                }
            }
            return clsCommon.ToDateTimeFormatByCalendarType(value, format);
        }

        /// <summary>The column header template that shows <paramref name="text"/>.</summary>
        public static DataTemplate DayHeader(string text)
        {
            FrameworkElementFactory textBlock = new FrameworkElementFactory(typeof(TextBlock));
            textBlock.SetValue(TextBlock.TextProperty, text);
            textBlock.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Center);
            return new DataTemplate { VisualTree = textBlock };
        }

        /// <summary>A name as a device returns it: cut at the first NUL, trimmed.</summary>
        public static string FromDeviceUsername(string name)
        {
            if (string.IsNullOrEmpty(name)) return string.Empty;
            int nul = name.IndexOf('\0');
            if (nul >= 0) name = name.Substring(0, nul);
            return name.Trim();
        }

        /// <summary>A name as a device stores it: trimmed, at most 24 characters.</summary>
        public static string ToDeviceUsername(string name)
        {
            if (string.IsNullOrEmpty(name)) return string.Empty;
            name = name.Trim();
            return name.Length > 24 ? name.Substring(0, 24) : name;
        }

        /// <summary>First and last name as one display name, last name first when the settings say so.</summary>
        public static string GetNameOrder(string firstName, string lastName)
        {
            firstName = (firstName ?? string.Empty).Trim();
            lastName = (lastName ?? string.Empty).Trim();
            return (SystemSettings.IsLastNameFirst ? lastName + " " + firstName : firstName + " " + lastName).Trim();
        }

        /// <summary>A caption and its value as one display text.</summary>
        public static string StringDisplay(string caption, string value)
        {
            return (caption ?? string.Empty) + (value ?? string.Empty);
        }

        /// <summary>
        /// A yes/no flag of the database ("1", "True", "Yes", "Password1" / "0", "False", "No",
        /// "Password0") as Yes or No in the chosen language; other text is looked up as it is.
        /// </summary>
        public static string ReturnStringStatus(string value)
        {
            switch ((value ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "1":
                case "true":
                case "yes":
                case "password1":
                    return clsFuncs.PopulateMultilangual("Yes");
                case "":
                case "0":
                case "false":
                case "no":
                case "password0":
                    return clsFuncs.PopulateMultilangual("No");
                default:
                    return clsFuncs.PopulateMultilangual(value);
            }
        }

        /// <summary>An error message of the cloud API in the chosen language (the message itself when no language has it).</summary>
        public static string MultiLang_WelbeRixCloudAPIError(string message)
        {
            return clsFuncs.PopulateMultilangual_Original(message ?? string.Empty);
        }

        /// <summary>True when users are identified by their employee ID.</summary>
        public static bool SystemUserIDModeIsEmployeeID()
        {
            return SystemSettings.SystemUserIDMode == SystemUserIDMode.EmployeeID;
        }

        /// <summary>The caption, in the chosen language, of the identifier that the settings show users by.</summary>
        public static string GetSystemUserIDModeLanguage()
        {
            switch (SystemSettings.SystemUserIDMode)
            {
                case SystemUserIDMode.EmployeeID: return clsFuncs.PopulateMultilangual("Employee ID");
                case SystemUserIDMode.CardNumber: return clsFuncs.PopulateMultilangual("Card Number");
                case SystemUserIDMode.Username: return clsFuncs.PopulateMultilangual("User Name");
                default: return clsFuncs.PopulateMultilangual("User ID");
            }
        }

        /// <summary>The caption, in the chosen language, of the user ID column.</summary>
        public static string GetSystemUserIDModeValue()
        {
            return clsFuncs.PopulateMultilangual("User ID");
        }

        /// <summary>The caption, in the chosen language, of the employee ID column.</summary>
        public static string GetSystemUserIDModeValue_employeeidversion()
        {
            return clsFuncs.PopulateMultilangual("Employee ID");
        }

        /// <summary>
        /// Adds two durations written "h:mm" (or "h:mm:ss", or decimal hours) and returns the
        /// sum as "h:mm", or "h:mm:ss" when <paramref name="withSeconds"/>.
        /// </summary>
        public static string AddTwoStringTime(string time1, string time2, bool withSeconds)
        {
            TimeSpan total = ParseDuration(time1) + ParseDuration(time2);
            int hours = (int)Math.Floor(total.TotalHours);
            return withSeconds
                ? string.Format("{0}:{1:00}:{2:00}", hours, total.Minutes, total.Seconds)
                : string.Format("{0}:{1:00}", hours, total.Minutes);
        }

        private static TimeSpan ParseDuration(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return TimeSpan.Zero;
            string[] parts = value.Trim().Split(':');
            if (parts.Length == 1)
                return double.TryParse(parts[0], NumberStyles.Any, CultureInfo.InvariantCulture, out double h) ? TimeSpan.FromHours(h) : TimeSpan.Zero;
            int.TryParse(parts[0], out int hours);
            int.TryParse(parts[1], out int minutes);
            int seconds = 0;
            if (parts.Length > 2) int.TryParse(parts[2], out seconds);
            bool negative = parts[0].StartsWith("-");
            TimeSpan span = new TimeSpan(Math.Abs(hours), minutes, seconds);
            return negative ? span.Negate() : span;
        }

        /// <summary>
        /// A running total over grid rows: with <paramref name="sum"/> the values are added,
        /// otherwise each row with a value (not empty, not zero) counts one.
        /// </summary>
        public static string CalculateRows(string total, string value, bool sum)
        {
            double current = ParseNumber(total);
            if (sum)
                current += ParseNumber(value);
            else if (HasValue(value))
                current += 1;
            return current.ToString(CultureInfo.InvariantCulture);
        }

        private static double ParseNumber(string value)
        {
            return double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out double d) ? d : 0;
        }

        /// <summary>True when a grid cell holds something: not empty, not a zero number, not a zero duration.</summary>
        private static bool HasValue(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return false;
            if (value.Contains(":")) return ParseDuration(value) != TimeSpan.Zero;
            if (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out double d)) return d != 0;
            return true;
        }

        /// <summary>True when <paramref name="email"/> is one well-formed e-mail address.</summary>
        public static bool IsValidEmail_kw(string email)
        {
            if (string.IsNullOrWhiteSpace(email)) return false;
            return Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        /// <summary>The week of the month (1-6) that holds <paramref name="date"/>, weeks starting on the configured first day.</summary>
        public static int GetWeekOfMonth(DateTime date)
        {
            DateTime first = new DateTime(date.Year, date.Month, 1);
            int offset = ((int)first.DayOfWeek - (int)SystemSettings.FirstDayOfWeek + 7) % 7;
            return (date.Day + offset - 1) / 7 + 1;
        }

        /// <summary>True when the current culture writes decimals with a comma.</summary>
        public static bool GetCultureComma()
        {
            return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",";
        }

        /// <summary>A value quoted for a DataTable filter expression (Select/RowFilter).</summary>
        public static string EscapeLikeValue(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value ?? string.Empty)
            {
                switch (c)
                {
                    case ']':
                    case '[':
                    case '%':
                    case '*':
                        sb.Append('[').Append(c).Append(']');
                        break;
                    case '\'':
                        sb.Append("''");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return "'" + sb + "'";
        }

        /// <summary>A table with one column for each public property of <typeparamref name="T"/> and one row for each item.</summary>
        public static DataTable ToDataTable<T>(IList<T> items)
        {
            DataTable table = new DataTable(typeof(T).Name);
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(T));
            foreach (PropertyDescriptor prop in props)
                table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            if (items == null) return table;
            foreach (T item in items)
            {
                DataRow row = table.NewRow();
                foreach (PropertyDescriptor prop in props)
                    row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>Copies a folder with all its files and sub-folders into another, overwriting.</summary>
        public static void CopyFilesRecursively(string sourcePath, string targetPath)
        {
            foreach (string dir in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(dir.Replace(sourcePath, targetPath));
            Directory.CreateDirectory(targetPath);
            foreach (string file in Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories))
                File.Copy(file, file.Replace(sourcePath, targetPath), true);
        }

        /// <summary>An image loaded wholly into memory, so its file stays free to change or delete.</summary>
        public static System.Drawing.Image LoadBitmapUnlocked(string fileName)
        {
            using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(fileName)))
            using (System.Drawing.Image image = System.Drawing.Image.FromStream(ms))
            {
                return new Bitmap(image);
            }
        }

        /// <summary>
        /// Saves a photo, scaled down to at most 480 pixels on its longer side, as a JPEG named
        /// <paramref name="fileName"/> in <paramref name="folder"/>, and returns the JPEG as
        /// Base64 text; empty when the bytes are no image.
        /// </summary>
        public static string ResizeImage(string folder, byte[] photo, string fileName)
        {
            try
            {
                if (photo == null || photo.Length == 0) return string.Empty;
                using (MemoryStream input = new MemoryStream(photo))
                using (System.Drawing.Image source = System.Drawing.Image.FromStream(input))
                {
                    const int max = 480;
                    double scale = Math.Min(1.0, (double)max / Math.Max(source.Width, source.Height));
                    int width = Math.Max(1, (int)(source.Width * scale)), height = Math.Max(1, (int)(source.Height * scale));
                    using (Bitmap resized = new Bitmap(width, height))
                    {
                        using (Graphics g = Graphics.FromImage(resized))
                        {
                            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            g.DrawImage(source, 0, 0, width, height);
                        }
                        using (MemoryStream output = new MemoryStream())
                        {
                            resized.Save(output, ImageFormat.Jpeg);
                            byte[] jpeg = output.ToArray();
                            if (!string.IsNullOrEmpty(folder))
                            {
                                Directory.CreateDirectory(folder);
                                File.WriteAllBytes(Path.Combine(folder, Path.GetFileName(fileName)), jpeg);
                            }
                            return Convert.ToBase64String(jpeg);
                        }
                    }
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Joins a batch of single-row INSERT statements (separated by ';') that share one
        /// head into one multi-row INSERT; with <paramref name="ignoreDuplicates"/> rows whose
        /// key is already stored are skipped (MySQL). Other statements stay as they are.
        /// </summary>
        public static string ProcessQuery(string batch, bool ignoreDuplicates = true)
        {
            if (string.IsNullOrWhiteSpace(batch)) return string.Empty;
            Regex insert = new Regex(@"^\s*INSERT\s+(?:IGNORE\s+)?INTO\s+(?<head>.+?)\s+VALUES\s*(?<values>\(.*\))\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            List<string> statements = SplitStatements(batch);
            string head = null;
            List<string> values = new List<string>();
            List<string> others = new List<string>();
            foreach (string statement in statements)
            {
                Match m = insert.Match(statement);
                if (m.Success && (head == null || string.Equals(head, m.Groups["head"].Value, StringComparison.OrdinalIgnoreCase)))
                {
                    head = m.Groups["head"].Value;
                    values.Add(m.Groups["values"].Value);
                }
                else others.Add(statement);
            }
            StringBuilder sb = new StringBuilder();
            if (head != null)
            {
                bool ignore = ignoreDuplicates && SystemSettings.Database == DatabaseType.MySQL;
                sb.Append(ignore ? "INSERT IGNORE INTO " : "INSERT INTO ").Append(head).Append(" VALUES ").Append(string.Join(",", values)).Append(';');
            }
            foreach (string other in others) sb.Append(other).Append(';');
            return sb.ToString();
        }

        /// <summary>A batch of photo inserts joined as <see cref="ProcessQuery"/> does.</summary>
        public static string ProcessQuery_Photo(string batch)
        {
            return ProcessQuery(batch, false);
        }

        /// <summary>A batch of the door controllers' event inserts joined as <see cref="ProcessQuery"/> does.</summary>
        public static string ProcessQuery_Controller(string batch, bool ignoreDuplicates = true)
        {
            return ProcessQuery(batch, ignoreDuplicates);
        }

        /// <summary>A batch of downloaded punches joined as <see cref="ProcessQuery"/> does, skipping those already stored.</summary>
        public static string ProcessQuery_Hep(string batch)
        {
            return ProcessQuery(batch, true);
        }

        /// <summary>Splits SQL text at the semicolons that stand outside quotes.</summary>
        private static List<string> SplitStatements(string sql)
        {
            List<string> result = new List<string>();
            StringBuilder current = new StringBuilder();
            bool inQuote = false;
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'') inQuote = !inQuote;
                if (c == ';' && !inQuote)
                {
                    if (current.ToString().Trim().Length > 0) result.Add(current.ToString().Trim());
                    current.Clear();
                }
                else current.Append(c);
            }
            if (current.ToString().Trim().Length > 0) result.Add(current.ToString().Trim());
            return result;
        }
    }
}
