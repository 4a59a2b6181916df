using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The clocking schedule report options a system user saved, fields separated by ';' in this order:
    /// bAllSchedule, dtSchedule, CboOrderBy, CboDirection. Defaults when none are saved.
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
            bAllSchedule = f.Flag(0, true);
            foreach (DataRow row in ReportSettingFields.Selection(f.At(1)).Rows)
                dtSchedule.Rows.Add(row["ID"], row["ID"]);
            CboOrderBy = clsCommon.ToInt(f.At(2));
            CboDirection = clsCommon.ToInt(f.At(3));
        }
    }
}
