using System.Text;
using System.Text.RegularExpressions;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// Keeps a time box numeric: drops from the box's text (a text box, given as object) every
        /// character but digits and the time separator, whatever key was pressed.
        /// </summary>
        public static void CheckNumericValue(object sender, string key)
        {
            System.Reflection.PropertyInfo text = sender?.GetType().GetProperty("Text");
            if (text == null || !text.CanWrite) return;
            string value = text.GetValue(sender) as string ?? string.Empty;
            string kept = Regex.Replace(value, "[^0-9:]", string.Empty);
            if (kept != value) text.SetValue(sender, kept);
        }

        /// <summary>
        /// Breaks a text into lines that fit a width in pixels (about 7 pixels a character), at the
        /// spaces where it can, e.g. a holiday name in a calendar cell.
        /// </summary>
        public static string ReorderString(string text, int width)
        {
            int max = width / 7 < 1 ? 1 : width / 7;
            StringBuilder result = new StringBuilder();
            int lineLength = 0;
            foreach (string word in (text ?? string.Empty).Split(' '))
            {
                string rest = word;
                if (lineLength > 0 && lineLength + 1 + rest.Length > max) { result.Append('\n'); lineLength = 0; }
                else if (lineLength > 0) { result.Append(' '); lineLength++; }
                while (rest.Length > max) { result.Append(rest.Substring(0, max)).Append('\n'); rest = rest.Substring(max); }
                result.Append(rest);
                lineLength += rest.Length;
            }
            return result.ToString();
        }

        /// <summary>The work codes for a work code picker: the code (fieldname, ActualHeader) and its remark (Header).</summary>
        public static System.Collections.Generic.List<AppLib.model.DefaultColumnName> List_GetWorkCode()
        {
            System.Collections.Generic.List<AppLib.model.DefaultColumnName> list = new System.Collections.Generic.List<AppLib.model.DefaultColumnName>();
            foreach (System.Data.DataRow row in clsCommon.SQLDataTable("SELECT WorkCode, Remark FROM remark ORDER BY WorkCode").Rows)
                list.Add(new AppLib.model.DefaultColumnName { fieldname = row["WorkCode"].ToString(), ActualHeader = row["WorkCode"].ToString(), Header = row["Remark"].ToString() });
            return list;
        }

        /// <summary>
        /// An empty buffer of attendance sheet fields (UserID, WorkDate, ShiftNo, Name, Value, as the
        /// attendance sheet table holds them) that AttendanceAlgorithm.ConvertAuditData fills.
        /// </summary>
        public static System.Data.DataTable TableBuffer_Init()
        {
            System.Data.DataTable buffer = new System.Data.DataTable();
            buffer.Columns.Add("UserID", typeof(string));
            buffer.Columns.Add("WorkDate", typeof(System.DateTime));
            buffer.Columns.Add("ShiftNo", typeof(int));
            buffer.Columns.Add("Name", typeof(string));
            buffer.Columns.Add("Value", typeof(string));
            return buffer;
        }

        // A mobile terminal's event files that have been stored keep the extension ".res".
        private const string StoredEventExtension = ".res";

        /// <summary>
        /// How many event files of a mobile terminal's folder are waiting to be marked stored, under
        /// the key folder + "_/Event/" (the folder's Event subfolder).
        /// </summary>
        public static System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<string, int>> CompletedLogFileCount(string folder)
        {
            return System.Threading.Tasks.Task.Run(() =>
            {
                string events = System.IO.Path.Combine(folder, Constant.Event);
                int count = 0;
                if (System.IO.Directory.Exists(events))
                    foreach (string file in System.IO.Directory.GetFiles(events))
                        if (!file.EndsWith(StoredEventExtension, System.StringComparison.OrdinalIgnoreCase)) count++;
                return new System.Collections.Generic.Dictionary<string, int> { { folder + "_" + "/Event/", count } };
            });
        }

        /// <summary>Marks the event files under a CompletedLogFileCount key (folder + "_/Event/") as stored.</summary>
        public static System.Threading.Tasks.Task ChangeResFileExtension(string key)
        {
            return System.Threading.Tasks.Task.Run(() =>
            {
                string folder = key.EndsWith("_/Event/") ? key.Substring(0, key.Length - "_/Event/".Length) : key;
                string events = System.IO.Path.Combine(folder, Constant.Event);
                if (!System.IO.Directory.Exists(events)) return;
                foreach (string file in System.IO.Directory.GetFiles(events))
                    if (!file.EndsWith(StoredEventExtension, System.StringComparison.OrdinalIgnoreCase))
                        System.IO.File.Move(file, System.IO.Path.ChangeExtension(file, StoredEventExtension));
            });
        }
    }
}
