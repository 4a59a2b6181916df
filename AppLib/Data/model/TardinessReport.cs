/*
 * Loads one system user's saved tardiness report options. The defaults come first: the whole of
 * today, all users, RbAll on and an empty total. The user list is then pulled from the raw text
 * and the rest is split on ';'. Each field index maps to one property, and an empty result keeps
 * the defaults.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The tardiness report options a system user saved (pnlReport_Tardiness.SaveSettings: date index;start;end;users
    /// ("All User(s)" or "(ID;),(ID;)");order;direction;group;work/OT total;original clocking;the seven kinds;all/either;
    /// operator;total); defaults when none are saved.
    /// </summary>
    public class TardinessReport
    {
        public int CboDateSelectedIndex { get; set; }
        public int CboDirection { get; set; }
        public int CboOperator { get; set; }
        public int CboOrderBy { get; set; }
        public bool ChkGroupByDept { get; set; }
        public bool ChkOriginalClock { get; set; }
        public bool ChkTardinessAbsent { get; set; }
        public bool ChkTardinessEarlyOut { get; set; }
        public bool ChkTardinessExtBreak { get; set; }
        public bool ChkTardinessLateIn { get; set; }
        public bool ChkTardinessMissPunch { get; set; }
        public bool ChkTardinessOnLeave { get; set; }
        public bool ChkTardinessOvertime { get; set; }
        public bool ChkWorkOtTotal { get; set; }
        public string DateEnd { get; set; }
        public string DateStart { get; set; }
        public bool RbAll { get; set; }
        public bool bAllUser { get; set; }
        public DataTable dtUser { get; set; }
        public string sTotal { get; set; }

        public TardinessReport(int systemUserID)
        {
            // The end is today at 23:59 and the start today at 00:00, both on a 12-hour clock with
            // the AM/PM designator.
            DateEnd = DateTime.Today.AddDays(1).AddMinutes(-1).ToString("dd MMM yyyy hh:mm tt");
            DateStart = DateTime.Today.ToString("dd MMM yyyy hh:mm tt");
            RbAll = true;
            bAllUser = true;
            dtUser = ReportSettingFields.NewSelection();
            sTotal = string.Empty;
            // The list is taken out before the split because each "(ID;)" entry holds the ';' that
            // separates fields; splitting first would cut every entry in two.
            string saved = ReportSettingFields.TakeList(Function.GetReportSettingsSelectedField(systemUserID, "Tardiness"), @"\(([^;()]*);\)", ",", out DataTable users);
            ReportSettingFields f = new ReportSettingFields(saved, ";");
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            DateStart = ReportSettingFields.DateText(f.At(1), DateStart);
            DateEnd = ReportSettingFields.DateText(f.At(2), DateEnd);
            // The users come from the table that TakeList filled, not from field 3; an empty table
            // means all users.
            bAllUser = users.Rows.Count == 0;
            dtUser = users;
            CboOrderBy = clsCommon.ToInt(f.At(4));
            CboDirection = clsCommon.ToInt(f.At(5));
            ChkGroupByDept = f.Flag(6, false);
            ChkWorkOtTotal = f.Flag(7, false);
            ChkOriginalClock = f.Flag(8, false);
            ChkTardinessAbsent = f.Flag(9, false);
            ChkTardinessEarlyOut = f.Flag(10, false);
            ChkTardinessExtBreak = f.Flag(11, false);
            ChkTardinessLateIn = f.Flag(12, false);
            ChkTardinessMissPunch = f.Flag(13, false);
            ChkTardinessOnLeave = f.Flag(14, false);
            ChkTardinessOvertime = f.Flag(15, false);
            RbAll = f.Flag(16, true);
            // Array.IndexOf gives -1 for any text other than ">", "<" or "=", and Math.Max turns
            // that into 0. So "<" gives 1, "=" gives 2, and "" or ">=" gives 0, the same as ">".
            CboOperator = Math.Max(0, Array.IndexOf(new[] { ">", "<", "=" }, f.At(17)));
            sTotal = f.At(18);
        }
    }
}
