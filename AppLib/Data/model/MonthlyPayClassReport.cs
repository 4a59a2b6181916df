using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The monthly payclass report options a system user saved, fields separated by ';' in this order:
    /// CboDateSelectedIndex, bAllPayClass, dtPayClass, CboOrderBy, CboDirection. Defaults when none are saved.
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
            ReportSettingFields f = new ReportSettingFields(Function.GetReportSettingsSelectedField(systemUserID, "Monthly_PayClass"));
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            bAllPayClass = f.Flag(1, true);
            dtPayClass = ReportSettingFields.Selection(f.At(2));
            CboOrderBy = clsCommon.ToInt(f.At(3));
            CboDirection = clsCommon.ToInt(f.At(4));
        }
    }
}
