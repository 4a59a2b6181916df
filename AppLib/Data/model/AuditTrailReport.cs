using System;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The audit trail report options a system user saved ("date option|start|end|order|
    /// direction|module"); today and zeros when none are saved.
    /// </summary>
    public class AuditTrailReport
    {
        public int CboDateSelectedIndex { get; set; }
        public string DateStart { get; set; }
        public string DateEnd { get; set; }
        public int CboOrderBy { get; set; }
        public int CboDirection { get; set; }
        public int CboMudule { get; set; }

        public AuditTrailReport(int systemUserID)
        {
            DateStart = DateEnd = DateTime.Today.ToString("yyyy/MM/dd");
            string[] f = Function.GetReportSettingsSelectedField(systemUserID, "AuditTrail_Report").Split('|');
            if (f.Length < 6) return;
            CboDateSelectedIndex = clsCommon.ToInt(f[0]);
            DateStart = f[1];
            DateEnd = f[2];
            CboOrderBy = clsCommon.ToInt(f[3]);
            CboDirection = clsCommon.ToInt(f[4]);
            CboMudule = clsCommon.ToInt(f[5]);
        }
    }
}
