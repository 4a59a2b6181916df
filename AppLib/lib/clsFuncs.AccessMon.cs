using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// The time zone table of a door controller from time zone (or time set) rows: one line a
        /// row, "TimezoneId=" its ID, then each other column as Name=Value, tab-separated (the
        /// controller's table row format).
        /// </summary>
        public static string Controller_GetTimeZoneFromDataTable(DataTable dt)
        {
            List<string> lines = new List<string>();
            if (dt == null)
                return string.Empty;
            string idColumn = dt.Columns.Contains("TimeZoneID") ? "TimeZoneID" : dt.Columns.Contains("TimeSetID") ? "TimeSetID" : dt.Columns.Count > 0 ? dt.Columns[0].ColumnName : null;
            foreach (DataRow row in dt.Rows)
            {
                List<string> fields = new List<string> { "TimezoneId=" + row[idColumn] };
                foreach (DataColumn col in dt.Columns)
                {
                    if (col.ColumnName != idColumn)
                        fields.Add(col.ColumnName + "=" + row[col]);
                }
                lines.Add(string.Join("\t", fields));
            }
            return string.Join("\r\n", lines);
        }
    }
}
