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

        /// <summary>A verify type (a row with its VerifyID and Name) as the transfer screens use it.</summary>
        public static AppLib.model.PerDayVerType ConvertVerType(DataRow row)
        {
            return new AppLib.model.PerDayVerType
            {
                VerifyID = clsCommon.ToInt(row["VerifyID"]),
                VerTypeName = row.Table.Columns.Contains("Name") ? row["Name"].ToString() : string.Empty
            };
        }

        /// <summary>
        /// The week of a verify type, Sunday first: each day's time span (the whole day,
        /// "0000-2359", when it has none) and its verify mode.
        /// </summary>
        public static void Access_GetAllTZVerType(AppLib.model.PerDayVerType verType, ref string[] timeSpans, ref string[] verifyModes)
        {
            timeSpans = new string[7];
            verifyModes = new string[7];
            for (int i = 0; i < 7; i++)
            {
                timeSpans[i] = "0000-2359";
                verifyModes[i] = "0000-2359";
            }
            using (DataTable dt = clsSQL.Access_GetVerify_TimeZone(verType.VerifyID.ToString()))
            {
                foreach (DataRow row in dt.Rows)
                {
                    int day = clsCommon.ToInt(row["Weekday"]) - 1;
                    if (day < 0 || day > 6)
                        continue;
                    if (row["TimeSpan"].ToString() != string.Empty)
                        timeSpans[day] = row["TimeSpan"].ToString();
                    if (row["VerifyMode"].ToString() != string.Empty)
                        verifyModes[day] = row["VerifyMode"].ToString();
                }
            }
        }

        /// <summary>A device from its row of the device table.</summary>
        public static AppLib.model.DeviceInfo GetDeviceInfo(DataRow row)
        {
            return GetDeviceInfo(new[] { row });
        }
    }
}
