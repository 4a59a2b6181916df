using System;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The error log report options a system user saved ("date option*#*start*#*end*#*order*#*direction*#*module",
    /// dates MM/dd/yyyy); today's dates and zeros when none are saved.
    /// </summary>
    public class ErrorLogReport
    {
        public int CboDateSelectedIndex { get; set; }
        public string DateStart { get; set; }
        public string DateEnd { get; set; }
        public int CboOrderBy { get; set; }
        public int CboDirection { get; set; }
        public int CboMudule { get; set; }

        public ErrorLogReport(int systemUserID)
        {
            DateStart = DateTime.Today.ToString("MM/dd/yyyy");
            DateEnd = DateStart;
            string[] f = Function.GetReportSettingsSelectedField(systemUserID, "ErrorLog").Split(new[] { "*#*" }, StringSplitOptions.None);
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
