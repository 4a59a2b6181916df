using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The monthly staff roster report options a system user saved, fields separated by ';' in this order:
    /// CboDateSelectedIndex, DateStart, DateEnd, bAllDuty, dtDuty, CboOrderBy, CboDirection, ChkScheCount, sDesignation. Defaults when none are saved.
    /// </summary>
    public class MonthlyStaffRosterReport
    {
        public int CboDateSelectedIndex { get; set; }
        public int CboDirection { get; set; }
        public int CboOrderBy { get; set; }
        public bool ChkScheCount { get; set; }
        public string DateEnd { get; set; }
        public string DateStart { get; set; }
        public bool bAllDuty { get; set; }
        public DataTable dtDuty { get; set; }
        public string sDesignation { get; set; }

        public MonthlyStaffRosterReport(int systemUserID)
        {
            DateEnd = DateTime.Today.AddDays(1).AddMinutes(-1).ToString("dd MMM yyyy hh:mm tt");
            DateStart = DateTime.Today.ToString("dd MMM yyyy hh:mm tt");
            bAllDuty = true;
            dtDuty = ReportSettingFields.NewRosterSelection("Roster_ID");
            dtDuty.Columns.Add("Roster_Name", typeof(string), "name");
            sDesignation = string.Empty;
            ReportSettingFields f = new ReportSettingFields(Function.GetReportSettingsSelectedField(systemUserID, clsLanguage.MonthlyStaffRoster));
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            DateStart = ReportSettingFields.DateText(f.At(1), DateStart);
            DateEnd = ReportSettingFields.DateText(f.At(2), DateEnd);
            bAllDuty = f.Flag(3, true);
            foreach (string id in f.At(4).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                dtDuty.Rows.Add(id.Trim(), id.Trim());
            CboOrderBy = clsCommon.ToInt(f.At(5));
            CboDirection = clsCommon.ToInt(f.At(6));
            ChkScheCount = f.Flag(7, false);
            sDesignation = f.At(8);
        }
    }
}
