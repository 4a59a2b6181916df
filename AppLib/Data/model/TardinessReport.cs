using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The tardiness report options a system user saved, fields separated by ';' in this order:
    /// CboDateSelectedIndex, DateStart, DateEnd, bAllUser, dtUser, CboOrderBy, CboDirection, CboOperator, ChkGroupByDept, ChkOriginalClock, ChkTardinessAbsent, ChkTardinessEarlyOut, ChkTardinessExtBreak, ChkTardinessLateIn, ChkTardinessMissPunch, ChkTardinessOnLeave, ChkTardinessOvertime, ChkWorkOtTotal, RbAll, sTotal. Defaults when none are saved.
    /// </summary>
    public class TardinessReport
    {
        public int CboDateSelectedIndex { get; set; }
        public int CboDirection { get; set; }
        public int CboOperator { get; set; }
        public int CboOrderBy { get; set; }
        public bool ChkGroupByDept { get; set; }
        public bool ChkOriginalClock { get; set; }
        public bool ChkTardinessAbsent { get; set; }
        public bool ChkTardinessEarlyOut { get; set; }
        public bool ChkTardinessExtBreak { get; set; }
        public bool ChkTardinessLateIn { get; set; }
        public bool ChkTardinessMissPunch { get; set; }
        public bool ChkTardinessOnLeave { get; set; }
        public bool ChkTardinessOvertime { get; set; }
        public bool ChkWorkOtTotal { get; set; }
        public string DateEnd { get; set; }
        public string DateStart { get; set; }
        public bool RbAll { get; set; }
        public bool bAllUser { get; set; }
        public DataTable dtUser { get; set; }
        public string sTotal { get; set; }

        public TardinessReport(int systemUserID)
        {
            DateEnd = DateTime.Today.AddDays(1).AddMinutes(-1).ToString("dd MMM yyyy hh:mm tt");
            DateStart = DateTime.Today.ToString("dd MMM yyyy hh:mm tt");
            RbAll = true;
            bAllUser = true;
            dtUser = ReportSettingFields.NewSelection();
            sTotal = string.Empty;
            ReportSettingFields f = new ReportSettingFields(Function.GetReportSettingsSelectedField(systemUserID, "Tardiness"));
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            if (f.At(1) != string.Empty) DateStart = f.At(1);
            if (f.At(2) != string.Empty) DateEnd = f.At(2);
            bAllUser = f.Flag(3, true);
            dtUser = ReportSettingFields.Selection(f.At(4));
            CboOrderBy = clsCommon.ToInt(f.At(5));
            CboDirection = clsCommon.ToInt(f.At(6));
            CboOperator = clsCommon.ToInt(f.At(7));
            ChkGroupByDept = f.Flag(8, false);
            ChkOriginalClock = f.Flag(9, false);
            ChkTardinessAbsent = f.Flag(10, false);
            ChkTardinessEarlyOut = f.Flag(11, false);
            ChkTardinessExtBreak = f.Flag(12, false);
            ChkTardinessLateIn = f.Flag(13, false);
            ChkTardinessMissPunch = f.Flag(14, false);
            ChkTardinessOnLeave = f.Flag(15, false);
            ChkTardinessOvertime = f.Flag(16, false);
            ChkWorkOtTotal = f.Flag(17, false);
            RbAll = f.Flag(18, true);
            sTotal = f.At(19);
        }
    }
}
