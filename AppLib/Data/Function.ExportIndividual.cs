using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using AppLib.Data.model;
using AppLib.Data.reports;
using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data
{
    /// <summary>
    /// The export of a report to one file (PDF) per user, into a folder: each user's file holds the
    /// report made of that user's rows only.
    /// </summary>
    public static partial class Function
    {
        private static readonly string[] UserIDColumns = { "UserID", "userid", "User_ID", "user_id", "EmployeeID" };

        /// <summary>Writes the report, made of the rows, to the user's file in the folder; false when it could not be written.</summary>
        private static bool ExportUserReport(XtraReport report, object rows, string path, string user)
        {
            try
            {
                report.DataSource = rows;
                string file = string.Concat((user ?? string.Empty).Trim().Split(Path.GetInvalidFileNameChars()));
                report.ExportToPdf(Path.Combine(path, report.DisplayName + "_" + file + ".pdf"));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The rows of the user (by the user ID column the table has).</summary>
        private static DataTable UserRows(DataTable dt, string user)
        {
            string column = UserIDColumns.FirstOrDefault(c => dt.Columns.Contains(c));
            DataTable rows = dt.Clone();
            foreach (DataRow row in dt.Rows)
                if (column != null && row[column].ToString().Trim() == (user ?? string.Empty).Trim())
                    rows.ImportRow(row);
            return rows;
        }

        /// <summary>The attendance report of one user; the layout follows the columns chosen ("1"-"4": with/without extra columns, six or four columns).</summary>
        public static bool ExportIndividualUsers_rETC(List<RptETC_objETC> detail, RptETC_objLeaveType leaveType, Report options, string path, string user, string columns, bool showBreakResume)
        {
            XtraReport report = columns == "1" ? new rETC(options) : columns == "2" ? new rETC_4Columns(options)
                : columns == "3" ? (XtraReport)new rETC_Advance(options) : new rETC_Advance_4Columns(options);
            return ExportUserReport(report, (detail ?? new List<RptETC_objETC>()).Where(d => d.UserID == user).ToList(), path, user);
        }

        /// <summary>The weekly attendance sheet of one user (without extra columns: the basic layout).</summary>
        public static bool ExportIndividualUsers_rWeeklyAttendanceSheet(List<RptWeekly_objWeekly> detail, RptETC_objLeaveType leaveType, Report options, string path, string user, string columns, bool showBreakResume)
        {
            XtraReport report = columns == "1" || columns == "2" ? (XtraReport)new rWeeklyAttendanceSheet(options) : new rWeeklyAttendanceSheet_Advance(options);
            return ExportUserReport(report, (detail ?? new List<RptWeekly_objWeekly>()).Where(d => d.UserID == user).ToList(), path, user);
        }

        public static bool ExportIndividualUsers_rDetailedETC_Advance(DataTable data, string path, string user, Report options)
        {
            return ExportUserReport(new rDetailedETC_Advance(options), UserRows(data, user), path, user);
        }

        public static bool ExportIndividualUsers_rDetailedETC(DataTable data, string path, string user, Report options)
        {
            return ExportUserReport(new rDetailedETC(options), UserRows(data, user), path, user);
        }

        public static bool ExportIndividualUsers_rJobCostAnalysis(List<RptJobCostAnalysis_objJob> detail, Report options, string path, string user)
        {
            return ExportUserReport(new rJobCostAnalysis(options), (detail ?? new List<RptJobCostAnalysis_objJob>()).Where(d => d.UserID == user).ToList(), path, user);
        }

        public static bool ExportIndividualUsers_rOnLeaveListing(DataTable data, string path, string user, Report options)
        {
            return ExportUserReport(new rOnLeaveListing(options), UserRows(data, user), path, user);
        }

        public static bool ExportIndividualUsers_rOvertimeApproval(DataTable data, string path, string user, Report options)
        {
            return ExportUserReport(new rOvertimeApproval(options), UserRows(data, user), path, user);
        }
    }
}
