using System;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The weekly staff roster report options a system user saved ("date option|start|end|
    /// roster ids (or All)|order|direction"); defaults when none are saved.
    /// </summary>
    public class WeeklyStaffRosterReport
    {
        public int CboDateSelectedIndex { get; set; }
        public string DateStart { get; set; }
        public string DateEnd { get; set; }
        public bool bAllDuty { get; set; }
        public DataTable dtDuty { get; set; }
        public int CboOrderBy { get; set; }
        public int CboDirection { get; set; }

        public WeeklyStaffRosterReport(int systemUserID)
        {
            DateStart = DateTime.Today.ToString("dd MMM yyyy hh:mm tt");
            DateEnd = DateTime.Today.AddDays(1).AddMinutes(-1).ToString("dd MMM yyyy hh:mm tt");
            bAllDuty = true;
            dtDuty = ReportSettingFields.NewPickedSelection("layer_code", "roster", "DepartmentId", "DutyId");

            string[] f = Function.GetReportSettingsSelectedField(systemUserID, "40").Split('|');
            if (f.Length < 6) return;
            CboDateSelectedIndex = clsCommon.ToInt(f[0]);
            DateStart = f[1];
            DateEnd = f[2];
            // The roster IDs stand between the end date and the last two fields.
            bAllDuty = f[3] == "All";
            if (!bAllDuty)
            {
                for (int i = 3; i < f.Length - 2; i++)
                    if (f[i].Length > 0) dtDuty.Rows.Add(f[i], f[i]);
            }
            CboOrderBy = clsCommon.ToInt(f[f.Length - 2]);
            CboDirection = clsCommon.ToInt(f[f.Length - 1]);
        }
    }
}
