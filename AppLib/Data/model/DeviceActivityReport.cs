using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The device activity report options a system user saved, as pnlReport_DeviceActivity writes them, separated by '|': date index,
    /// start, end (dd/MM/yyyy), the devices ("(Any)" for all, else GetSelectedDevice's quoted list, Regex-escaped; given back as the device picker lists them), order, direction.
    /// Defaults when none are saved.
    /// </summary>
    public class DeviceActivityReport
    {
        public int CboDateSelectedIndex { get; set; }
        public int CboDirection { get; set; }
        public int CboOrderBy { get; set; }
        public string DateEnd { get; set; }
        public string DateStart { get; set; }
        public string DeviceSerialNo { get; set; }
        public bool bAllDevice { get; set; }

        public DeviceActivityReport(int systemUserID) : this(systemUserID, "PTADReportNo") { }

        protected DeviceActivityReport(int systemUserID, string reportKey)
        {
            DateEnd = DateTime.Today.AddDays(1).AddMinutes(-1).ToString("dd MMM yyyy hh:mm tt");
            DateStart = DateTime.Today.ToString("dd MMM yyyy hh:mm tt");
            DeviceSerialNo = string.Empty;
            bAllDevice = true;
            ReportSettingFields f = new ReportSettingFields(Function.GetReportSettingsSelectedField(systemUserID, reportKey), "|");
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            DateStart = ReportSettingFields.DateText(f.At(1), DateStart, "dd/MM/yyyy");
            DateEnd = ReportSettingFields.DateText(f.At(2), DateEnd, "dd/MM/yyyy");
            bAllDevice = !f.At(3).StartsWith("'");
            DeviceSerialNo = bAllDevice ? string.Empty : System.Text.RegularExpressions.Regex.Unescape(f.At(3)).Replace("'", "");
            CboOrderBy = clsCommon.ToInt(f.At(4));
            CboDirection = clsCommon.ToInt(f.At(5));
        }
    }
}
