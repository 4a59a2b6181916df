/*
 * Loads one system user's saved health screen visitor report options from the text saved under
 * Health_Screen_Visitor and read by position. Defaults come first: today from 00:00 to 23:59, all
 * doors, and the all option set. The all-doors flag and the door table come from separate fields.
 * When nothing is saved, the defaults stand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The health screen visitor report options a system user saved, fields separated by ';' in this order:
    /// CboDateSelectedIndex, DateStart, DateEnd, bAllDoor, dtDoor, CboOrderBy, CboDirection, ChkGroupByDoor, ChkMask, ChkTemperature, RbAll. Defaults when none are saved.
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
            // Today plus one day minus one minute is 11:59 PM today, in the same 12-hour format as
            // DateStart.
            DateEnd = DateTime.Today.AddDays(1).AddMinutes(-1).ToString("dd MMM yyyy hh:mm tt");
            DateStart = DateTime.Today.ToString("dd MMM yyyy hh:mm tt");
            RbAll = true;
            bAllDoor = true;
            dtDoor = ReportSettingFields.DoorSelection(string.Empty);
            // The single-argument constructor applies ReportSettingFields' own separator to the
            // saved text.
            ReportSettingFields f = new ReportSettingFields(Function.GetReportSettingsSelectedField(systemUserID, "Health_Screen_Visitor"));
            // No fields means nothing was saved, so every default above is kept.
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            DateStart = ReportSettingFields.DateText(f.At(1), DateStart);
            DateEnd = ReportSettingFields.DateText(f.At(2), DateEnd);
            // The flag at 3 and the door table at 4 are read independently, so the table may hold
            // rows while the flag says all.
            bAllDoor = f.Flag(3, true);
            dtDoor = ReportSettingFields.DoorSelection(f.At(4));
            CboOrderBy = clsCommon.ToInt(f.At(5));
            CboDirection = clsCommon.ToInt(f.At(6));
            // The three checkboxes pass false as Flag's second argument, the value they hold
            // before loading.
            ChkGroupByDoor = f.Flag(7, false);
            ChkMask = f.Flag(8, false);
            ChkTemperature = f.Flag(9, false);
            // RbAll passes true, matching its default above.
            RbAll = f.Flag(10, true);
        }
    }
}
