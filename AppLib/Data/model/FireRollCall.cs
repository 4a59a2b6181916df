/*
 * Loads one system user's saved fire roll call report options from the text saved under
 * Fire_Roll_Call and read by position. Defaults come first: today from 00:00 to 23:59, with all
 * departments and all emergency doors. The all-flags and their tables come from separate fields,
 * so each pair is set independently. When nothing is saved, the defaults stand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The fire roll call report options a system user saved, fields separated by ';' in this order:
    /// CboDateSelectedIndex, DateStart, DateEnd, bAllDept, bAllEmgDoor, dtDept, dtEmgDoor, CboOrderBy, CboDirection, ChkGroupByDept, bExpanded. Defaults when none are saved.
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
            // Today plus one day minus one minute is 11:59 PM today, in the same 12-hour format as
            // DateStart.
            DateEnd = DateTime.Today.AddDays(1).AddMinutes(-1).ToString("dd MMM yyyy hh:mm tt");
            DateStart = DateTime.Today.ToString("dd MMM yyyy hh:mm tt");
            bAllDept = true;
            bAllEmgDoor = true;
            dtDept = ReportSettingFields.NewSelection();
            dtEmgDoor = ReportSettingFields.DoorSelection(string.Empty);
            // The single-argument constructor applies ReportSettingFields' own separator to the
            // saved text.
            ReportSettingFields f = new ReportSettingFields(Function.GetReportSettingsSelectedField(systemUserID, "Fire_Roll_Call"));
            // No fields means nothing was saved, so every default above is kept.
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            DateStart = ReportSettingFields.DateText(f.At(1), DateStart);
            DateEnd = ReportSettingFields.DateText(f.At(2), DateEnd);
            // Both flags pass true as Flag's second argument, matching their defaults.
            bAllDept = f.Flag(3, true);
            bAllEmgDoor = f.Flag(4, true);
            // Departments come from field 5 and emergency doors from field 6, whatever the flags
            // at 3 and 4 say.
            dtDept = ReportSettingFields.Selection(f.At(5));
            dtEmgDoor = ReportSettingFields.DoorSelection(f.At(6));
            CboOrderBy = clsCommon.ToInt(f.At(7));
            CboDirection = clsCommon.ToInt(f.At(8));
            // These two pass false as Flag's second argument, the value they hold before loading.
            ChkGroupByDept = f.Flag(9, false);
            bExpanded = f.Flag(10, false);
        }
    }
}
