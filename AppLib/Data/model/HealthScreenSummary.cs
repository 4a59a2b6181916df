/*
 * Loads one system user's saved health screening summary options from the text saved under
 * HealthScreenSummaryReport, split on "(Split)" and read by index. Defaults come first: all users,
 * with both dates set to today and no time. Fewer than eight fields leaves every default. A user
 * list fills a table built here, not by ReportSettingFields.
 */
using System;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The health screening summary options a system user saved ("date option(Split)start
    /// (Split)end(Split)users(Split)order(Split)direction(Split)group by department(Split)show
    /// all users", users "All" or "EmployeeID:id(Mode),..."); all users today when none are saved.
    /// </summary>
    public class HealthScreenSummary
    {
        public int CboDateSelectedIndex { get; set; }
        public string DateStart { get; set; }
        public string DateEnd { get; set; }
        public bool bAllUser { get; set; }
        public DataTable dtUser { get; set; }
        public int CboOrderBy { get; set; }
        public int CboDirection { get; set; }
        public bool ChkGroupByDept { get; set; }
        public bool ChkShowAllUsers { get; set; }

        public HealthScreenSummary(int systemUserID)
        {
            // Both dates use a date-only format, so the default range is today with no time part.
            DateStart = DateEnd = DateTime.Today.ToString("yyyy/MM/dd");
            bAllUser = true;
            dtUser = new DataTable();
            dtUser.Columns.Add("EmployeeID");
            dtUser.Columns.Add("EmployeeName");
            dtUser.Columns.Add("Mode");
            // Badge_ID and Combine are expression columns that copy EmployeeID, so they follow
            // each row's ID without being set.
            dtUser.Columns.Add("Badge_ID", typeof(string), "EmployeeID");
            dtUser.Columns.Add("Combine", typeof(string), "EmployeeID");

            // StringSplitOptions.None keeps empty fields, so each value stays at its fixed index.
            string[] f = Function.GetReportSettingsSelectedField(systemUserID, "HealthScreenSummaryReport").Split(new[] { "(Split)" }, StringSplitOptions.None);
            // Empty saved text splits into a single field, so this check also covers nothing
            // saved.
            if (f.Length < 8) return;
            CboDateSelectedIndex = clsCommon.ToInt(f[0]);
            DateStart = f[1];
            DateEnd = f[2];
            // Only the exact text "All" selects all users; anything else is read as a list, and an
            // empty list adds no rows.
            bAllUser = f[3] == "All";
            if (!bAllUser)
            {
                // For example, "EmployeeID:12(Mode),EmployeeID:15(Mode)" gives rows for 12 and 15,
                // each with an empty name and mode.
                foreach (string user in f[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    dtUser.Rows.Add(user.Replace("EmployeeID:", string.Empty).Replace("(Mode)", string.Empty), string.Empty, string.Empty);
            }
            CboOrderBy = clsCommon.ToInt(f[4]);
            CboDirection = clsCommon.ToInt(f[5]);
            // Only the text "1" turns either checkbox on.
            ChkGroupByDept = f[6] == "1";
            ChkShowAllUsers = f[7] == "1";
        }
    }
}
