using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The device activity report options a system user saved, fields separated by ';' in this order:
    /// CboDateSelectedIndex, DateStart, DateEnd, bAllDevice, CboOrderBy, CboDirection, DeviceSerialNo. Defaults when none are saved.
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
            ReportSettingFields f = new ReportSettingFields(Function.GetReportSettingsSelectedField(systemUserID, reportKey));
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            DateStart = ReportSettingFields.DateText(f.At(1), DateStart);
            DateEnd = ReportSettingFields.DateText(f.At(2), DateEnd);
            bAllDevice = f.Flag(3, true);
            CboOrderBy = clsCommon.ToInt(f.At(4));
            CboDirection = clsCommon.ToInt(f.At(5));
            DeviceSerialNo = f.At(6);
        }
    }
}
