/*
 * Loads one system user's saved gross wages report options. Defaults come first: today from 00:00
 * to 23:59, all users, and zero or false for the rest. TakeList first pulls each {"UserID":"..."}
 * item out of the saved text into a users table. The rest is split on ',' and read by position.
 * When nothing is saved, the defaults stand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The GrossWagesReport options a system user saved (date index,start,end,users ("*" or {"UserID":"..."} items),order,direction,ChkGroupByDept,ChkShowZeroHour,ChkRatePerHr,ChkJobCost); defaults when none are saved.
    /// </summary>
    public class GrossWagesReport
    {
        public int CboDateSelectedIndex { get; set; }
        public int CboDirection { get; set; }
        public int CboOrderBy { get; set; }
        public bool ChkGroupByDept { get; set; }
        public bool ChkJobCost { get; set; }
        public bool ChkRatePerHr { get; set; }
        public bool ChkShowZeroHour { get; set; }
        public string DateEnd { get; set; }
        public string DateStart { get; set; }
        public bool bAllUser { get; set; }
        public DataTable dtUser { get; set; }

        /// <summary>
        /// Reads the GrossWagesReport key; the protected constructor lets a derived class read the
        /// same layout under another key.
        /// </summary>
        public GrossWagesReport(int systemUserID) : this(systemUserID, "GrossWagesReport") { }

        protected GrossWagesReport(int systemUserID, string reportKey)
        {
            DateEnd = DateTime.Today.AddDays(1).AddMinutes(-1).ToString("dd MMM yyyy hh:mm tt");
            DateStart = DateTime.Today.ToString("dd MMM yyyy hh:mm tt");
            bAllUser = true;
            dtUser = ReportSettingFields.NewSelection();
            // The pattern captures the text inside each {"UserID":"..."} item, so {"UserID":"12"}
            // yields 12 in users.
            string saved = ReportSettingFields.TakeList(Function.GetReportSettingsSelectedField(systemUserID, reportKey), "\\{\"UserID\":\"([^\"]*)\"\\}", ",", out DataTable users);
            ReportSettingFields f = new ReportSettingFields(saved, ",");
            // No fields means nothing was saved, so every default above is kept.
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            DateStart = ReportSettingFields.DateText(f.At(1), DateStart);
            DateEnd = ReportSettingFields.DateText(f.At(2), DateEnd);
            // No extracted IDs means all users, whether field 3 held "*" or nothing.
            bAllUser = users.Rows.Count == 0;
            dtUser = users;
            // Field 3, the users, is not read by position; the options follow from index 4.
            CboOrderBy = clsCommon.ToInt(f.At(4));
            CboDirection = clsCommon.ToInt(f.At(5));
            // The four checkboxes pass false as Flag's second argument, the value they hold before
            // loading.
            ChkGroupByDept = f.Flag(6, false);
            ChkShowZeroHour = f.Flag(7, false);
            ChkRatePerHr = f.Flag(8, false);
            ChkJobCost = f.Flag(9, false);
        }
    }
}
