using System;
using System.Collections.Generic;
using System.Data;

namespace AppLib.Data.model
{
    /// <summary>
    /// The fields of a report's saved options (';'-separated). A list of chosen items is "All" or
    /// IDs separated by ','; pairs are "id=name" separated by ','.
    /// </summary>
    public class ReportSettingFields
    {
        private readonly string[] fields;

        public ReportSettingFields(string saved) : this(saved, ";")
        {
        }

        public ReportSettingFields(string saved, string separator)
        {
            fields = string.IsNullOrEmpty(saved) ? new string[0] : saved.Split(new[] { separator }, StringSplitOptions.None);
        }

        /// <summary>
        /// Takes the items of a list out of the saved text (each a match of the pattern, its first
        /// group the ID) and leaves the token "U" in their place, so the rest splits into its fields.
        /// </summary>
        public static string TakeList(string saved, string itemPattern, string separatorPattern, out DataTable items)
        {
            items = NewSelection();
            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(saved ?? string.Empty, itemPattern + "(" + separatorPattern + itemPattern + ")*");
            if (!m.Success) return saved ?? string.Empty;
            foreach (System.Text.RegularExpressions.Match item in System.Text.RegularExpressions.Regex.Matches(m.Value, itemPattern))
                items.Rows.Add(item.Groups[1].Value, item.Groups[1].Value, item.Groups[1].Value, item.Groups[1].Value, item.Groups[1].Value);
            return saved.Substring(0, m.Index) + "U" + saved.Substring(m.Index + m.Length);
        }

        /// <summary>A saved date (in the screen's own format when given, as it wrote it in the culture; else yyyyMMdd, yyyy-MM-dd or any form
        /// the culture reads) as the date boxes show it; the default when it is none.</summary>
        public static string DateText(string saved, string defaultValue, string format = null)
        {
            DateTime date;
            if (format != null && DateTime.TryParseExact(saved, format, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out date)
                || DateTime.TryParseExact(saved, new[] { "yyyyMMdd", "yyyy-MM-dd", "dd/MM/yyyy HH:mm:ss" }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date)
                || DateTime.TryParse(saved, out date))
                return date.ToString("dd MMM yyyy hh:mm tt");
            return defaultValue;
        }

        public int Count { get { return fields.Length; } }

        public string At(int index)
        {
            return index < fields.Length ? fields[index] : string.Empty;
        }

        /// <summary>A flag field ("1", "True" or "All"); the default when it is missing.</summary>
        public bool Flag(int index, bool defaultValue)
        {
            if (index >= fields.Length || fields[index] == string.Empty) return defaultValue;
            return fields[index] == "1" || fields[index] == "All" || string.Equals(fields[index], "True", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>An empty table of chosen items (their ID, also as Badge_ID, UserID and ControllerID as the selection controls read it, and the shown text Combine),
        /// with the other names under which the report screens read a chosen user (left empty: only the ID is saved).</summary>
        public static DataTable NewSelection()
        {
            DataTable dt = new DataTable();
            foreach (string column in new[] { "ID", "Badge_ID", "Combine", "UserID", "ControllerID", "UserKeyID", "WiegandNumber", "FullName", "Type",
                "deptID", "groupID", "UserName", "UserIDnUserName", "DisplayName", "Expr" })
                dt.Columns.Add(column);
            return dt;
        }

        /// <summary>The chosen doors of a list field as the door selections keep them (DoorID, DoorName, Index: the door picker adds each
        /// pick's ID, name and group in that order; a saved door shows its ID), with the ID also as ControllerID and the ControllerChannel
        /// and IntercomID that the event report reads.</summary>
        public static DataTable DoorSelection(string list)
        {
            DataTable dt = new DataTable();
            foreach (string column in new[] { "DoorID", "DoorName", "Index", "ControllerChannel", "IntercomID" })
                dt.Columns.Add(column);
            dt.Columns.Add("ControllerID", typeof(string), "DoorID");
            foreach (DataRow row in Selection(list).Rows)
                dt.Rows.Add(row["ID"], row["ID"]);
            return dt;
        }

        /// <summary>An empty table of chosen rosters or schedules as RosterSelection and ScheduleSelection read it (the ID under
        /// keyColumn, and name; the roster and schedule picker, wAttendance, adds each pick in that order and ticks the earlier picks
        /// it finds by Key1 and Type), with the ID also under each of the names given, which the roster reports read.</summary>
        public static DataTable NewPickedSelection(string keyColumn, string type, params string[] idColumns)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(keyColumn);
            dt.Columns.Add("name");
            dt.Columns.Add("Key1", typeof(string), keyColumn);
            dt.Columns.Add("Type", typeof(string), "'" + type + "'");
            foreach (string column in idColumns)
                dt.Columns.Add(column, typeof(string), keyColumn);
            return dt;
        }

        /// <summary>The chosen items of a list field ("All" or empty gives none).</summary>
        public static DataTable Selection(string list)
        {
            DataTable dt = NewSelection();
            if (list == "All" || list == "True" || list == "*") return dt;
            foreach (string id in list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                dt.Rows.Add(id.Trim(), id.Trim(), id.Trim(), id.Trim(), id.Trim());
            return dt;
        }

        /// <summary>The pairs of a field ("id=name,id=name"; an item without '=' is its own name).</summary>
        public static Dictionary<string, string> Pairs(string list)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            foreach (string item in list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = item.IndexOf('=');
                pairs[(eq < 0 ? item : item.Substring(0, eq)).Trim()] = (eq < 0 ? item : item.Substring(eq + 1)).Trim();
            }
            return pairs;
        }
    }
}
