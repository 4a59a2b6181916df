using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The fire roll call report options a system user saved, in pnlReport_FireRollCall's order (its separators taken as ';'):
    /// CboOrderBy, CboDirection, ChkGroupByDept, bExpanded, a fixed 0, the departments, the emergency doors (each a marker when all),
    /// CboDateSelectedIndex, DateStart, DateEnd. Defaults when none are saved.
    /// </summary>
    public class FireRollCall
    {
        public int CboDateSelectedIndex { get; set; }
        public int CboDirection { get; set; }
        public int CboOrderBy { get; set; }
        public bool ChkGroupByDept { get; set; }
        public string DateEnd { get; set; }
        public string DateStart { get; set; }
        public bool bAllDept { get; set; }
        public bool bAllEmgDoor { get; set; }
        public bool bExpanded { get; set; }
        public DataTable dtDept { get; set; }
        public DataTable dtEmgDoor { get; set; }

        public FireRollCall(int systemUserID)
        {
            DateEnd = DateTime.Today.AddDays(1).AddMinutes(-1).ToString("dd MMM yyyy hh:mm tt");
            DateStart = DateTime.Today.ToString("dd MMM yyyy hh:mm tt");
            bAllDept = true;
            bAllEmgDoor = true;
            dtDept = ReportSettingFields.NewSelection();
            dtEmgDoor = ReportSettingFields.DoorSelection(string.Empty);
            ReportSettingFields f = new ReportSettingFields(Function.GetReportSettingsSelectedField(systemUserID, "Fire_Roll_Call"));
            if (f.Count == 0) return;
            CboOrderBy = clsCommon.ToInt(f.At(0));
            CboDirection = clsCommon.ToInt(f.At(1));
            ChkGroupByDept = f.Flag(2, false);
            bExpanded = f.Flag(3, false);
            dtDept = ReportSettingFields.Selection(f.At(5));
            dtEmgDoor = ReportSettingFields.DoorSelection(f.At(6));
            bAllDept = dtDept.Rows.Count == 0;
            bAllEmgDoor = dtEmgDoor.Rows.Count == 0;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(7));
            DateStart = ReportSettingFields.DateText(f.At(8), DateStart);
            DateEnd = ReportSettingFields.DateText(f.At(9), DateEnd);
        }
    }
}
