/*
 * Loads one system user's saved visitor statistics options by splitting the saved text on "[sep]".
 * With fewer than six fields, every property keeps its empty or zero default.
 */
using System;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The visitor statistics report options a system user saved ("date option[sep]start[sep]
    /// end[sep]name[sep]company[sep]output"); empty when none are saved.
    /// </summary>
    public class StatisticalReport
    {
        public int CboDateSelectedIndex { get; set; }
        public string DateStart { get; set; }
        public string DateEnd { get; set; }
        public string Name { get; set; }
        public string CompanyName { get; set; }
        public int CboOutput { get; set; }

        public StatisticalReport(int systemUserID)
        {
            Name = CompanyName = DateStart = DateEnd = string.Empty;
            // StringSplitOptions.None keeps empty fields. So in "0[sep]a[sep]b[sep][sep]Co[sep]1"
            // the name is blank and the company still sits at position 4.
            string[] f = Function.GetReportSettingsSelectedField(systemUserID, "VMS_Statistical").Split(new[] { "[sep]" }, StringSplitOptions.None);
            if (f.Length < 6) return;
            CboDateSelectedIndex = clsCommon.ToInt(f[0]);
            DateStart = f[1];
            DateEnd = f[2];
            Name = f[3];
            CompanyName = f[4];
            CboOutput = clsCommon.ToInt(f[5]);
        }
    }
}
