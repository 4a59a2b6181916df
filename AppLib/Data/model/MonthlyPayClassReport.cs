/*
 * Loads one system user's saved monthly pay class report options. The defaults (all pay classes
 * and an empty selection table) are set before the saved text is split on ":=:", so an empty
 * result leaves them unchanged. A named list of pay classes is resolved to codes with one database
 * lookup per name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The monthly pay class report options a system user saved (date index:=:start|end:=:pay class names ("All")
    /// :=:order:=:direction); defaults when none are saved.
    /// </summary>
    public class MonthlyPayClassReport
    {
        public int CboDateSelectedIndex { get; set; }
        public int CboDirection { get; set; }
        public int CboOrderBy { get; set; }
        public bool bAllPayClass { get; set; }
        public DataTable dtPayClass { get; set; }

        public MonthlyPayClassReport(int systemUserID)
        {
            bAllPayClass = true;
            dtPayClass = ReportSettingFields.NewSelection();
            ReportSettingFields f = new ReportSettingFields(Function.GetReportSettingsSelectedField(systemUserID, "system_SchedulerReport_MonthlyPayPunchClock"), ":=:");
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            // An empty third field counts as all pay classes, the same as "All".
            bAllPayClass = f.At(2) == "All" || f.At(2) == string.Empty;
            dtPayClass = new DataTable();
            dtPayClass.Columns.Add("spay_class_name");
            dtPayClass.Columns.Add("spay_class_code");
            // Example: "Day,Night" gives two rows, each holding the name and the ScheduleID that
            // the query returns for a type 3 schedule of that name.
            if (!bAllPayClass)
                foreach (string name in f.At(2).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    dtPayClass.Rows.Add(name, clsCommon.SQLGetSingleRecord("SELECT ScheduleID FROM schedule WHERE ScheduleType = 3 AND ScheduleName = @name", new Dictionary<string, object> { { "@name", name } }));
            CboOrderBy = clsCommon.ToInt(f.At(3));
            CboDirection = clsCommon.ToInt(f.At(4));
        }
    }
}
