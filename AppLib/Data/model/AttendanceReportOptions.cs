using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The options of an attendance report (summary, analysis, correction, day by day, month by
    /// month, overtime approval worksheet) that a system user saved under the report's key, in pnlReport_AttendanceSummary's order (its
    /// separators taken as ';'): CboDateSelectedIndex, DateStart, DateEnd, the users (a marker when all), then the report's own fields,
    /// which each report names in the order its save writes them. Defaults when none are saved.
    /// </summary>
    public class AttendanceReportOptions
    {
        public string AttSummaryOptions { get; set; }
        public int CboDateSelectedIndex { get; set; }
        public int CboDirection { get; set; }
        public int CboOrderBy { get; set; }
        public bool ChkGroupByDept { get; set; }
        public bool ChkGroupByRoster { get; set; }
        public bool ChkOriginalClock { get; set; }
        public bool ChkWorkDoneInDays { get; set; }
        public bool ChkWorkOtTotal { get; set; }
        public string DateEnd { get; set; }
        public string DateStart { get; set; }
        public bool bAllUser { get; set; }
        public DataTable dtUser { get; set; }

        protected AttendanceReportOptions(int systemUserID, string reportKey, params string[] fields)
        {
            AttSummaryOptions = string.Empty;
            DateEnd = DateTime.Today.AddDays(1).AddMinutes(-1).ToString("dd MMM yyyy hh:mm tt");
            DateStart = DateTime.Today.ToString("dd MMM yyyy hh:mm tt");
            bAllUser = true;
            dtUser = ReportSettingFields.NewSelection();
            ReportSettingFields f = new ReportSettingFields(Function.GetReportSettingsSelectedField(systemUserID, reportKey));
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            DateStart = ReportSettingFields.DateText(f.At(1), DateStart);
            DateEnd = ReportSettingFields.DateText(f.At(2), DateEnd);
            dtUser = ReportSettingFields.Selection(f.At(3));
            bAllUser = dtUser.Rows.Count == 0;
            int At(string name) => Array.IndexOf(fields, name) < 0 ? int.MaxValue : 4 + Array.IndexOf(fields, name);
            CboOrderBy = clsCommon.ToInt(f.At(At("order")));
            CboDirection = clsCommon.ToInt(f.At(At("direction")));
            AttSummaryOptions = f.At(At("options"));
            ChkGroupByDept = f.Flag(At("department"), false);
            ChkGroupByRoster = f.Flag(At("roster"), false);
            ChkOriginalClock = f.Flag(At("clocking"), false);
            ChkWorkDoneInDays = f.Flag(At("days"), false);
            ChkWorkOtTotal = f.Flag(At("ot"), false);
        }
    }
}
