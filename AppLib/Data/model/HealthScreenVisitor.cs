using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The health screen visitor report options a system user saved, in pnlReport_HealthScreenVisitor's order (its separators taken as ';'):
    /// CboDateSelectedIndex, DateStart, DateEnd, CboOrderBy, CboDirection, ChkGroupByDoor, All/Either (0 for All), ChkTemperature, ChkMask,
    /// the doors (a marker when all). Defaults when none are saved.
    /// </summary>
    public class HealthScreenVisitor
    {
        public int CboDateSelectedIndex { get; set; }
        public int CboDirection { get; set; }
        public int CboOrderBy { get; set; }
        public bool ChkGroupByDoor { get; set; }
        public bool ChkMask { get; set; }
        public bool ChkTemperature { get; set; }
        public string DateEnd { get; set; }
        public string DateStart { get; set; }
        public bool RbAll { get; set; }
        public bool bAllDoor { get; set; }
        public DataTable dtDoor { get; set; }

        public HealthScreenVisitor(int systemUserID)
        {
            DateEnd = DateTime.Today.AddDays(1).AddMinutes(-1).ToString("dd MMM yyyy hh:mm tt");
            DateStart = DateTime.Today.ToString("dd MMM yyyy hh:mm tt");
            RbAll = true;
            bAllDoor = true;
            dtDoor = ReportSettingFields.DoorSelection(string.Empty);
            ReportSettingFields f = new ReportSettingFields(Function.GetReportSettingsSelectedField(systemUserID, "Health_Screen_Visitor"));
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            DateStart = ReportSettingFields.DateText(f.At(1), DateStart);
            DateEnd = ReportSettingFields.DateText(f.At(2), DateEnd);
            CboOrderBy = clsCommon.ToInt(f.At(3));
            CboDirection = clsCommon.ToInt(f.At(4));
            ChkGroupByDoor = f.Flag(5, false);
            RbAll = f.At(6) != "1";
            ChkTemperature = f.Flag(7, false);
            ChkMask = f.Flag(8, false);
            dtDoor = ReportSettingFields.DoorSelection(f.At(9));
            bAllDoor = dtDoor.Rows.Count == 0;
        }
    }
}
