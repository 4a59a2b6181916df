using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The monthly staff roster report options a system user saved, as pnlReport_MonthlyStaffRoster writes them, separated by ',':
    /// CboDateSelectedIndex, DateStart, DateEnd, the roster IDs ("All" for all; as many fields as rosters), CboOrderBy, CboDirection,
    /// ChkScheCount, the designations (" " for all, else the designation box's "(A,B)", as many fields as designations). Defaults when
    /// none are saved. sDesignation is in the form the designation box ticks its items by ('A');,'B');).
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
            dtDuty = ReportSettingFields.NewPickedSelection("layer_code", "roster", "Roster_ID");
            dtDuty.Columns.Add("Roster_Name", typeof(string), "name");
            sDesignation = string.Empty;
            string[] f = Function.GetReportSettingsSelectedField(systemUserID, clsLanguage.MonthlyStaffRoster).Split(',');
            if (f.Length < 8) return;
            CboDateSelectedIndex = clsCommon.ToInt(f[0]);
            DateStart = ReportSettingFields.DateText(f[1], DateStart);
            DateEnd = ReportSettingFields.DateText(f[2], DateEnd);
            int d = Array.FindIndex(f, 3, s => s.StartsWith("("));
            if (d < 0) d = f.Length - 1;
            bAllDuty = f[3] == "All";
            for (int i = 3; !bAllDuty && i < d - 3; i++)
                dtDuty.Rows.Add(f[i], f[i]);
            CboOrderBy = clsCommon.ToInt(f[d - 3]);
            CboDirection = clsCommon.ToInt(f[d - 2]);
            ChkScheCount = f[d - 1] == "1";
            string designations = string.Join(",", f, d, f.Length - d).Trim().TrimStart('(').TrimEnd(')');
            sDesignation = designations.Length == 0 ? string.Empty : "'" + designations.Replace(",", "');,'") + "');";
        }
    }
}
