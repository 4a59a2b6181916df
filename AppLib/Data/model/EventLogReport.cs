/*
 * Loads one system user's saved event log report options from the text saved under
 * AccessControlEvent, split on "<@>" and read by position. Defaults come first: today from 00:00
 * to 23:59, every event, door and user selected, and empty lists and tables. Field 3 is split
 * again into the event flags and ID lists. Doors and users each take their all-flag and their
 * table from the same field. When nothing is saved, the defaults stand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The event log report options a system user saved (pnlReport_AccessControl_Event: date index&lt;@&gt;start&lt;@&gt;end&lt;@&gt;
    /// events&lt;@&gt;doors ("True": all)&lt;@&gt;users ("True": all)&lt;@&gt;order&lt;@&gt;direction); defaults when none are saved.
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
            // Empty text gives the default door table; the same call later builds the saved one
            // from field 4.
            dtDoor = ReportSettingFields.DoorSelection(string.Empty);
            dtUser = ReportSettingFields.NewSelection();
            ReportSettingFields f = new ReportSettingFields(Function.GetReportSettingsSelectedField(systemUserID, "AccessControlEvent"), "<@>");
            // No fields means nothing was saved, so every default above is kept.
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            DateStart = ReportSettingFields.DateText(f.At(1), DateStart);
            DateEnd = ReportSettingFields.DateText(f.At(2), DateEnd);
            // The events: all controller events;all terminal events;controller event IDs;terminal event IDs.
            ReportSettingFields events = new ReportSettingFields(f.At(3));
            // Both event flags pass true as Flag's second argument, the same value they hold
            // before loading.
            bAllIngressus = events.Flag(0, true);
            bAllStand = events.Flag(1, true);
            // Both dictionaries are replaced by whatever Pairs builds from the ID fields, even
            // when the matching all-events flag is set.
            IngressusList = ReportSettingFields.Pairs(events.At(2));
            StandaloneList = ReportSettingFields.Pairs(events.At(3));
            // Field 4 is read twice, once as the all-doors flag and once as the text the door
            // table is built from; field 5 works the same way for users below.
            bAllDoor = f.Flag(4, true);
            dtDoor = ReportSettingFields.DoorSelection(f.At(4));
            bAllUser = f.Flag(5, true);
            dtUser = ReportSettingFields.Selection(f.At(5));
            // Order and direction are the last fields, at positions 6 and 7.
            CboOrderBy = clsCommon.ToInt(f.At(6));
            CboDirection = clsCommon.ToInt(f.At(7));
        }
    }
}
