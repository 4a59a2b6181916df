using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The options of an attendance report (summary, analysis, correction, day by day, month by
    /// month, overtime approval worksheet) that a system user saved under the report's key, fields separated by ';' in this order:
    /// CboDateSelectedIndex, DateStart, DateEnd, bAllUser, dtUser, CboOrderBy, CboDirection, AttSummaryOptions, ChkGroupByDept, ChkGroupByRoster, ChkOriginalClock, ChkWorkDoneInDays, ChkWorkOtTotal. Defaults when none are saved.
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

        protected AttendanceReportOptions(int systemUserID, string reportKey)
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
            bAllUser = f.Flag(3, true);
            dtUser = ReportSettingFields.Selection(f.At(4));
            CboOrderBy = clsCommon.ToInt(f.At(5));
            CboDirection = clsCommon.ToInt(f.At(6));
            AttSummaryOptions = f.At(7);
            ChkGroupByDept = f.Flag(8, false);
            ChkGroupByRoster = f.Flag(9, false);
            ChkOriginalClock = f.Flag(10, false);
            ChkWorkDoneInDays = f.Flag(11, false);
            ChkWorkOtTotal = f.Flag(12, false);
        }
    }
}
