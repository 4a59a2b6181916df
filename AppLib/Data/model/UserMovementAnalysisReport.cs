/*
 * Reads the user movement analysis options a system user saved, splitting them on ';' with
 * ReportSettingFields and reading each field by its place; defaults are set first, so nothing
 * saved leaves today's range and all users.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The user movement analysis report options a system user saved, fields separated by ';' in this order:
    /// CboDateSelectedIndex, DateStart, DateEnd, bAllUser, dtUser, CboOrderBy, CboDirection. Defaults when none are saved.
    /// </summary>
    public class UserMovementAnalysisReport
    {
        public int CboDateSelectedIndex { get; set; }
        public int CboDirection { get; set; }
        public int CboOrderBy { get; set; }
        public string DateEnd { get; set; }
        public string DateStart { get; set; }
        public bool bAllUser { get; set; }
        public DataTable dtUser { get; set; }

        public UserMovementAnalysisReport(int systemUserID)
        {
            // The end is today's last minute: midnight plus one day minus one minute, so 11:59 PM.
            DateEnd = DateTime.Today.AddDays(1).AddMinutes(-1).ToString("dd MMM yyyy hh:mm tt");
            DateStart = DateTime.Today.ToString("dd MMM yyyy hh:mm tt");
            bAllUser = true;
            dtUser = ReportSettingFields.NewSelection();
            ReportSettingFields f = new ReportSettingFields(Function.GetReportSettingsSelectedField(systemUserID, "User_Movement_Analysis"));
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            // At gives empty text for a missing field, which DateText cannot parse, so the default
            // stays.
            DateStart = ReportSettingFields.DateText(f.At(1), DateStart);
            DateEnd = ReportSettingFields.DateText(f.At(2), DateEnd);
            // A missing or empty field counts as all users.
            bAllUser = f.Flag(3, true);
            // "All", "True" or "*" gives no rows.
            dtUser = ReportSettingFields.Selection(f.At(4));
            CboOrderBy = clsCommon.ToInt(f.At(5));
            CboDirection = clsCommon.ToInt(f.At(6));
        }
    }
}
