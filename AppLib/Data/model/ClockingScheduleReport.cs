using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The clocking schedule report options a system user saved, in rpt_ClockingSchedule's order (its separators taken as ';'):
    /// the schedules (a marker when all), CboOrderBy, CboDirection. Defaults when none are saved.
    /// </summary>
    public class ClockingScheduleReport
    {
        public int CboDirection { get; set; }
        public int CboOrderBy { get; set; }
        public bool bAllSchedule { get; set; }
        public DataTable dtSchedule { get; set; }

        public ClockingScheduleReport(int systemUserID)
        {
            bAllSchedule = true;
            dtSchedule = ReportSettingFields.NewPickedSelection("road_group_layer_code", "schedule");
            ReportSettingFields f = new ReportSettingFields(Function.GetReportSettingsSelectedField(systemUserID, "Clocking_Schedule"));
            if (f.Count == 0) return;
            foreach (DataRow row in ReportSettingFields.Selection(f.At(0)).Rows)
                dtSchedule.Rows.Add(row["ID"], row["ID"]);
            bAllSchedule = dtSchedule.Rows.Count == 0;
            CboOrderBy = clsCommon.ToInt(f.At(1));
            CboDirection = clsCommon.ToInt(f.At(2));
        }
    }
}
