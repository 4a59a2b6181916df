using System;
using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        #region Visitor reports

        /// <summary>The filter of the visitor reports: each non-empty text narrows its column (contains).</summary>
        private static string VisitorFilter(Dictionary<string, object> p, params string[] columnValues)
        {
            string where = string.Empty;
            for (int i = 0; i + 1 < columnValues.Length; i += 2)
            {
                if (string.IsNullOrEmpty(columnValues[i + 1])) continue;
                string name = "@f" + i;
                p[name] = "%" + columnValues[i + 1] + "%";
                where += " AND v." + columnValues[i] + " LIKE " + name;
            }
            return where;
        }

        /// <summary>
        /// The visitors of a report under the names pnlReport_VMS reads: no stored photo (profile_photo_pass empty, so the
        /// default image), type_of_visitor D or B (blacklisted), later_date_and_time the booked time, ReservedType 1 booked
        /// or 0 walk-in, timeInOut the time in as text.
        /// </summary>
        private static DataTable VisitorRows(string condition, DateTime start, DateTime end, string dateColumn, params string[] columnValues)
        {
            Dictionary<string, object> p = P("@start", start, "@end", end);
            DataTable dt = clsCommon.SQLDataTable("SELECT v.VisitorID, v.Name, v.IDCard, v.CompanyName, v.Email, v.MobileNo, v.RegisterDate, v.PrebookDate, v.CheckIn, v.CheckOut" +
                ", '' AS profile_photo_pass, CASE WHEN v.IsBlacklisted = 1 THEN 'B' ELSE 'D' END AS type_of_visitor, v.PrebookDate AS later_date_and_time" +
                ", CASE WHEN v.IsPrebook = 1 THEN 1 ELSE 0 END AS ReservedType, CAST(v.CheckIn AS CHAR) AS timeInOut" +
                " FROM visitor v WHERE " + condition + " AND v." + dateColumn + " BETWEEN @start AND @end" + VisitorFilter(p, columnValues) + " ORDER BY v." + dateColumn + ", v.Name", p);
            dt.TableName = "DATA";
            return dt;
        }

        /// <summary>The visitors registered between two times, narrowed by name, ID card, company, e-mail and mobile number.</summary>
        public static DataTable VMS_Report_VisitorProfile(DateTime start, DateTime end, string name, string idCard, string company, string email, string mobile)
        {
            return VisitorRows("1 = 1", start, end, "RegisterDate", "Name", name, "IDCard", idCard, "CompanyName", company, "Email", email, "MobileNo", mobile);
        }

        /// <summary>The blacklisted visitors registered between two times, narrowed as the visitor profile.</summary>
        public static DataTable VMS_Report_BlacklistedProfile(DateTime start, DateTime end, string name, string idCard, string company, string email, string mobile)
        {
            return VisitorRows("v.IsBlacklisted = 1", start, end, "RegisterDate", "Name", name, "IDCard", idCard, "CompanyName", company, "Email", email, "MobileNo", mobile);
        }

        /// <summary>The visits booked for between two times, narrowed by name, company, e-mail and mobile number.</summary>
        public static DataTable VMS_Report_PrebookProfile(DateTime start, DateTime end, string name, string company, string email, string mobile)
        {
            return VisitorRows("v.IsPrebook = 1", start, end, "PrebookDate", "Name", name, "CompanyName", company, "Email", email, "MobileNo", mobile);
        }

        /// <summary>The visitors who came in between two times and have not left, narrowed by name, company and mobile number.</summary>
        public static DataTable VMS_Report_CurrentStatus(DateTime start, DateTime end, string name, string company, string mobile)
        {
            return VisitorRows("v.CheckOut IS NULL", start, end, "CheckIn", "Name", name, "CompanyName", company, "MobileNo", mobile);
        }

        /// <summary>
        /// The visits between two times counted by day (TotalCount, also as Value), narrowed by
        /// company and name; the day as text: ReportDate yyyy-MM-dd, ReportMonth its month's first day.
        /// </summary>
        public static DataTable VMS_Report_Statistical(DateTime start, DateTime end, string company, string name)
        {
            Dictionary<string, object> p = P("@start", start, "@end", end);
            string where = VisitorFilter(p, "CompanyName", company, "Name", name);
            DataTable dt = new DataTable("Data");
            foreach (string column in new[] { "ReportDate", "ReportMonth", "TotalCount", "Value" }) dt.Columns.Add(column);
            foreach (DataRow r in clsCommon.SQLDataTable("SELECT DATE(v.CheckIn) AS VisitDate, COUNT(*) AS Visits FROM visitor v" +
                " WHERE v.CheckIn BETWEEN @start AND @end" + where + " GROUP BY DATE(v.CheckIn) ORDER BY VisitDate", p).Rows)
                dt.Rows.Add(clsCommon.ToDateTime(r["VisitDate"]).ToString("yyyy-MM-dd"), clsCommon.ToDateTime(r["VisitDate"]).ToString("yyyy-MM-01"), r["Visits"].ToString(), r["Visits"].ToString());
            return dt;
        }

        #endregion
    }
}
