/*
 * Loads one system user's saved detailed attendance report options. Defaults are set first: today
 * from 00:00 to 23:59, all users, and zero or false for the rest. ReportSettingFields.TakeList
 * pulls the braced user IDs out of the text saved under M8B into a users table. The remaining text
 * is split on '|' and read by position through At and Flag. When nothing is saved, the defaults
 * stand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The detailed attendance report options a system user saved (pnlReport_DetailedETC: date index|start|end|users ("All|" or
    /// "{ID};{ID}")|order|direction|group|work/OT total|original clocking|rate per hour|zero hour|short); defaults when none are saved.
    /// </summary>
    public class DetailedETCReport
    {
        public int CboDateSelectedIndex { get; set; }
        public int CboDirection { get; set; }
        public int CboOrderBy { get; set; }
        public bool ChkDetailedShort { get; set; }
        public bool ChkGroupByDept { get; set; }
        public bool ChkOriginalClock { get; set; }
        public bool ChkRatePerHr { get; set; }
        public bool ChkShowZeroHour { get; set; }
        public bool ChkWorkOtTotal { get; set; }
        public string DateEnd { get; set; }
        public string DateStart { get; set; }
        public bool bAllUser { get; set; }
        public DataTable dtUser { get; set; }

        public DetailedETCReport(int systemUserID)
        {
            // Today plus one day minus one minute is 11:59 PM today, written on a 12-hour clock
            // with AM/PM to match DateStart's format.
            DateEnd = DateTime.Today.AddDays(1).AddMinutes(-1).ToString("dd MMM yyyy hh:mm tt");
            DateStart = DateTime.Today.ToString("dd MMM yyyy hh:mm tt");
            bAllUser = true;
            dtUser = ReportSettingFields.NewSelection();
            // The pattern captures whatever lies between '{' and '}', so an item {12} yields 12.
            // The users come back in users, and the returned text is what the '|' split below
            // reads.
            string saved = ReportSettingFields.TakeList(Function.GetReportSettingsSelectedField(systemUserID, "M8B"), @"\{([^}]*)\}", ";", out DataTable users);
            ReportSettingFields f = new ReportSettingFields(saved, "|");
            // No fields means nothing was saved, so every default above is kept.
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            DateStart = ReportSettingFields.DateText(f.At(1), DateStart);
            DateEnd = ReportSettingFields.DateText(f.At(2), DateEnd);
            // The all-users choice follows the extracted table and not the text of field 3: when
            // no IDs were found, all users are selected.
            bAllUser = users.Rows.Count == 0;
            dtUser = users;
            // "All" is saved with an empty field after it.
            int k = f.At(3) == "All" ? 5 : 4;
            // Every later field is read relative to k. With All, ChkDetailedShort comes from field
            // 12; with a user list, it comes from field 11.
            CboOrderBy = clsCommon.ToInt(f.At(k));
            CboDirection = clsCommon.ToInt(f.At(k + 1));
            // The six options pass false as Flag's second argument, the same value they hold
            // before loading.
            ChkGroupByDept = f.Flag(k + 2, false);
            ChkWorkOtTotal = f.Flag(k + 3, false);
            ChkOriginalClock = f.Flag(k + 4, false);
            ChkRatePerHr = f.Flag(k + 5, false);
            ChkShowZeroHour = f.Flag(k + 6, false);
            ChkDetailedShort = f.Flag(k + 7, false);
        }
    }
}
