/*
 * Loads one system user's saved job cost analysis options into settable properties. The
 * constructor gives every property its default first. It then reads the saved text, makes its
 * separators uniform and splits it into fields. Because the defaults are already in place, the
 * early return on an empty result leaves a complete set of options.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The job cost analysis options a system user saved (pnlReport_JobCostAnalysis, fields split by its tags: date index, start,
    /// end, users (&lt;UserID&gt; items), order, direction, group, rate per hour, original clocking); defaults when none are saved.
    /// </summary>
    public class JobCostAnalysisReport
    {
        public int CboDateSelectedIndex { get; set; }
        public int CboDirection { get; set; }
        public int CboOrderBy { get; set; }
        public bool ChkGroupByDept { get; set; }
        public bool ChkOriginalClock { get; set; }
        public bool ChkRatePerHr { get; set; }
        public string DateEnd { get; set; }
        public string DateStart { get; set; }
        public bool bAllUser { get; set; }
        public DataTable dtUser { get; set; }

        public JobCostAnalysisReport(int systemUserID)
        {
            // The default end is today at 23:59, one minute before midnight. It is written on a
            // 12-hour clock with the AM/PM designator, so it reads 11:59 with the PM mark.
            DateEnd = DateTime.Today.AddDays(1).AddMinutes(-1).ToString("dd MMM yyyy hh:mm tt");
            DateStart = DateTime.Today.ToString("dd MMM yyyy hh:mm tt");
            bAllUser = true;
            dtUser = ReportSettingFields.NewSelection();
            // Both markers become the one separator that the split below uses, so saved text that
            // holds either marker splits the same way.
            string saved = Function.GetReportSettingsSelectedField(systemUserID, "4007").Replace("</Content/>", "</SplitText/>");
            ReportSettingFields f = new ReportSettingFields(saved, "</SplitText/>");
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            DateStart = ReportSettingFields.DateText(f.At(1), DateStart);
            DateEnd = ReportSettingFields.DateText(f.At(2), DateEnd);
            // When no user entry matches, the table comes back empty and bAllUser becomes true
            // below.
            ReportSettingFields.TakeList(f.At(3), "<UserID>([^<]*)</UserID>", "<--->?", out DataTable users);
            bAllUser = users.Rows.Count == 0;
            dtUser = users;
            CboOrderBy = clsCommon.ToInt(f.At(4));
            CboDirection = clsCommon.ToInt(f.At(5));
            ChkGroupByDept = f.Flag(6, false);
            ChkRatePerHr = f.Flag(7, false);
            ChkOriginalClock = f.Flag(8, false);
        }
    }
}
