using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The event log report options a system user saved, fields separated by ';' in this order:
    /// CboDateSelectedIndex, DateStart, DateEnd, IngressusList, StandaloneList, bAllDoor, bAllIngressus, bAllStand, bAllUser, dtDoor, dtUser, CboOrderBy, CboDirection. Defaults when none are saved.
    /// </summary>
    public class EventLogReport
    {
        public int CboDateSelectedIndex { get; set; }
        public int CboDirection { get; set; }
        public int CboOrderBy { get; set; }
        public string DateEnd { get; set; }
        public string DateStart { get; set; }
        public Dictionary<string, string> IngressusList { get; set; }
        public Dictionary<string, string> StandaloneList { get; set; }
        public bool bAllDoor { get; set; }
        public bool bAllIngressus { get; set; }
        public bool bAllStand { get; set; }
        public bool bAllUser { get; set; }
        public DataTable dtDoor { get; set; }
        public DataTable dtUser { get; set; }

        public EventLogReport(int systemUserID)
        {
            DateEnd = DateTime.Today.AddDays(1).AddMinutes(-1).ToString("dd MMM yyyy hh:mm tt");
            DateStart = DateTime.Today.ToString("dd MMM yyyy hh:mm tt");
            IngressusList = new Dictionary<string, string>();
            StandaloneList = new Dictionary<string, string>();
            bAllDoor = true;
            bAllIngressus = true;
            bAllStand = true;
            bAllUser = true;
            dtDoor = ReportSettingFields.NewSelection();
            dtUser = ReportSettingFields.NewSelection();
            ReportSettingFields f = new ReportSettingFields(Function.GetReportSettingsSelectedField(systemUserID, "Event_Log"));
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            DateStart = ReportSettingFields.DateText(f.At(1), DateStart);
            DateEnd = ReportSettingFields.DateText(f.At(2), DateEnd);
            IngressusList = ReportSettingFields.Pairs(f.At(3));
            StandaloneList = ReportSettingFields.Pairs(f.At(4));
            bAllDoor = f.Flag(5, true);
            bAllIngressus = f.Flag(6, true);
            bAllStand = f.Flag(7, true);
            bAllUser = f.Flag(8, true);
            dtDoor = ReportSettingFields.Selection(f.At(9));
            dtUser = ReportSettingFields.Selection(f.At(10));
            CboOrderBy = clsCommon.ToInt(f.At(11));
            CboDirection = clsCommon.ToInt(f.At(12));
        }
    }
}
